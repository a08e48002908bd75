using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System;

using Fensatix.Interact.Server;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
  /// <summary>Maintains the state of a user (determines the 'overall' state of a user by
  /// monitoring the status for each of the user's configured <see cref="Handset"/>s and
  /// applies simple rules to determine the overall state of a user).</summary>
  public partial class UserStateMgr
  {    
    #region StateChange event list and invokation

    internal DndEventHandler DndChanged;

    internal StateEventHandler StateChanged;

    #endregion

    /// <summary>State of the user as viewed by Interact client applications.</summary>
    private UserState me;
    /// <summary>State of the DND signal on the user's Fensatix phone</summary>
    private bool dnd;
    /// <summary>List of handsets associated with the user.</summary>
    private readonly List<Handset> handsets = new List<Handset>();

    private static bool? parkinglotSupport;
    /// <summary>Records whether parking lot support is allowed via license.</summary>
    private static bool ParkinglotSupport
    {
      get
      {
        if (parkinglotSupport == null) parkinglotSupport = FensatixServerImpl.Instance.FeatureAllowed(ServerFeature.Server_ParkingLots);
        return (bool)parkinglotSupport;
      }
    }

    /// <summary>State of the user as viewed by Interact client applications.</summary>
    public UserState State
    {
      get { return me; }
      set
      {
        if (me != value)
        {
          me = value;
          CheckState();
        }
      }
    }

    /// <summary>State of the DND signal on the user's Fensatix phone</summary>
    public bool DND
    {
      get { return dnd; }
      set
      {
        if (dnd != value)
        {
          dnd = value;
          CheckDND();
        }
      }
    }

    /// <summary>Initializes a new <see cref="UserStateMgr"/> instance.</summary>
    public UserStateMgr() { }

    /// <summary>Registers a handset whose state affects the overall state of the user.</summary>
    /// <param name="aHandset">The <see cref="Handset">handset</see> to monitor.</param>
    internal void AddHandset(Handset aHandset)
    {
      if (handsets.Contains(aHandset)) return;
      handsets.Add(aHandset);
      Trace.Instance.TraceVerbose($"Registered '{aHandset.ID}' (Registered handsets: '{HandsetList()})'");

      ResetState(aHandset);
    }

    /// <summary>Returns a list of all registered handsets (i.e., the list of registered Handsets).</summary>
    /// <returns>A list of all registered handsets (i.e., the list of registered Handsets)..</returns>
    private string HandsetList()
    {
      return string.Join(", ", handsets.Select(h => $"{h.ID}{(h.OwnerChanged ? " (DND)" : string.Empty)}"));
    }

    /// <summary>Unregisters a handset whose state should no longer affect the overall state of the user.</summary>
    /// <param name="aHandset">The <see cref="Handset">handset</see> to no longer monitor.</param>
    internal void RemoveHandset(Handset aHandset)
    {
      handsets.Remove(aHandset);
      Trace.Instance.TraceVerbose($"Unregistered '{aHandset.ID}' (Registered handsets: '{string.Join(", ", handsets.Select(h => h.ID))})'");
      ResetState();
    }

    /// <summary>Sets the user and handset states to their default values.</summary>
    internal void ResetAllStates()
    {
      foreach (var handset in handsets) handset.State = UserState.IdleUser;
      State = UserState.Unknown;
      DND = false;
    }

    /// <summary>Sets the state of the user's <paramref name="aHandset">handset</paramref> (if it has changes) and the user's overall state.</summary>
    /// <param name="aHandset">The <see cref="Handset"/> whose status was just updated (generally as the result of a push
    /// notification from the Fensatix Server).</param>
    internal void UpdateHandset(Handset aHandset)
    {
      if (!aHandset.HasChanges) return;
      ResetState(aHandset);
    }

    /// <summary>Sets the overall state of the user without updating any of the user's handsets.</summary>
    private void ResetState()
    {
      ResetState(null);
    }

    /// <summary>Sets the state of the user based on the Server's current status of the user.</summary>
    /// <param name="cStatusMgrState"></param>
    internal void ApplyDevStatus(UserStatusMgr.PcpUserDevStatus cStatusMgrState)
    {
      switch (cStatusMgrState)
      {
        case UserStatusMgr.PcpUserDevStatus.Ringing:
          {
            State = UserState.RingingUser;
            DND = false;
            break;
          }
        case UserStatusMgr.PcpUserDevStatus.InUse:
          {
            State = UserState.InUseUser;
            DND = false;
            break;
          }
        case UserStatusMgr.PcpUserDevStatus.Unknown:
        case UserStatusMgr.PcpUserDevStatus.Idle:
          {
            State = UserState.IdleUser;
            DND = false;
            break;
          }
        case UserStatusMgr.PcpUserDevStatus.Dnd:
          {
            State = UserState.IdleUser;
            DND = true;
            break;
          }
      }
    }

    /// <summary>
    /// Sets the state of the user and the user's <see cref="Handset"/> associated with the most recent incoming message.
    /// If aHandset is null, the state of the user will be updated, but not the state of any of the user's handsets.
    /// </summary>
    /// <param name="aHandset">The most recently updated <see cref="Handset"/>.</param>
    private void ResetState(Handset aHandset)
    {
      lock (this)
      {
        UserState me;
        bool dnd;
        GetState(aHandset, out me, out dnd);
        State = me;
        DND = dnd;
        if (aHandset != null) aHandset.ClearChanges();
      }
    }

    /// <summary>Triggers any events associated with a state change in the user.</summary>
    private void CheckState()
    {
      if (StateChanged != null) StateChanged(this, new StateEventArgs(State));
      else if ((handsets.Count > 0) && (handsets[0] != null))
        Trace.Instance.TraceError($@"CheckState with no event handlers! Owner1: {handsets[0].Owner}");
    }

    /// <summary>Triggers any events associated with a state change with the user's DND.</summary>
    private void CheckDND()
    {
      if (DndChanged != null) DndChanged(this, new DNDEventArgs(DND));
      else if ((handsets.Count > 0) && (handsets[0] != null))
        Trace.Instance.TraceError($@"DND with no event handlers! Owner2: {handsets[0].Owner}");
    }

    /// <summary>Returns the state of the user as viewed by Interact client applications.</summary>
    /// <param name="aBLFState">The source state.</param>
    /// <returns>The state of the user as viewed by Interact client applications.</returns>
    internal static UserState ToUserState(BLFState aBLFState)
    {
      UserState retval = UserState.IdleUser;
      switch (aBLFState)
      {
        case BLFState.Queued:
          retval = UserState.QueuedUser;
          break;
        case BLFState.Ringing:
          retval = UserState.RingingUser;
          break;
        case BLFState.Active:
          retval = UserState.InUseUser;
          break;
        case BLFState.Parked:
          retval = UserState.ParkedUser;
          break;
      }

      return retval;
    }
  }
}
