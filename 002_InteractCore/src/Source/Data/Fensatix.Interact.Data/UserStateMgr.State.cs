using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
  public partial class UserStateMgr
  {
    /// <summary>The handsets of the user (a copy).</summary>
    public System.Collections.Generic.List<Handset> Handsets
    {
      get { return new System.Collections.Generic.List<Handset>(handsets); }
    }

    /// <summary>Computes the overall state of the user from the states of the user's handsets:
    /// ringing beats in use, which beats queued, which beats parked (only with parking lot support), which beats idle.
    /// The user is in DND when any of the handsets is.</summary>
    /// <param name="aHandset">The most recently updated <see cref="Handset"/> (may be null).</param>
    /// <param name="state">The user's overall state (Unknown without handsets).</param>
    /// <param name="inDnd">True when any handset is in DND.</param>
    private void GetState(Handset aHandset, out UserState state, out bool inDnd)
    {
      if (aHandset != null && !handsets.Contains(aHandset))
      {
        Trace.Instance.TraceVerbose($"State update for '{aHandset.ID}', which is not one of this user's handsets");
      }

      state = handsets.Count == 0 ? UserState.Unknown : UserState.IdleUser;
      inDnd = false;

      foreach (Handset handset in handsets)
      {
        inDnd |= handset.DND;
        if (Priority(handset.State) > Priority(state))
        {
          state = handset.State;
        }
      }
    }

    private static int Priority(UserState state)
    {
      switch (state)
      {
        case UserState.Ringing: return 5;
        case UserState.Active: return 4;
        case UserState.Queued: return 3;
        case UserState.Parked: return ParkinglotSupport ? 2 : 0;
        case UserState.Idle: return 1;
        default: return 0;
      }
    }
  }

  /// <summary>
  /// Device status of a user as the phone (PCP) reports it.
  /// </summary>
  public static class UserStatusMgr
  {
    public enum PcpUserDevStatus
    {
      Unknown,
      Idle,
      Ringing,
      InUse,
      Dnd
    }
  }
}
