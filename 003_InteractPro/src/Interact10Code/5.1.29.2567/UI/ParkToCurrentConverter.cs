using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Utility;
using static Fensatix.Interact.Phone.ReminderEvent;

namespace Fensatix.Interact.UI
{
  /// <summary>
  /// Turns the calls parked for the user (or for a contact the user asked to be notified of) into
  /// calls of the current calls list: each newly parked call is raised once through <see cref="NewCall"/>
  /// as a parked-call notification, and ends when it leaves its orbit.
  /// </summary>
  public class ParkToCurrentConverter
  {
    private readonly Phone.Phone phone;
    private readonly ParkedCallsHelper parkedCallsHelper;
    private readonly object notificationsLock = new object();
    private readonly Dictionary<string, CallImpl> notifications = new Dictionary<string, CallImpl>();

    public ParkToCurrentConverter(Phone.Phone phone, ContactsMgr contactsMgr)
    {
      this.phone = phone;
      parkedCallsHelper = new ParkedCallsHelper(phone, contactsMgr);
    }

    /// <summary>
    /// Raised for each parked call to show among the current calls.
    /// </summary>
    public event EventHandler<Call> NewCall;

    /// <summary>
    /// A BLF update of the parking orbits: parked calls the user wants to hear of are added, emptied orbits end their call.
    /// </summary>
    public void ParkUpdate(BLFStatusEventArgs e)
    {
      if (e == null || !e.HasStatus)
      {
        return;
      }

      parkedCallsHelper.PacketType = e.PacketType;
      parkedCallsHelper.ProcessBlfStatusNodes(e.Nodes, OnParkingOrbit);
    }

    /// <summary>
    /// The server's list of parked calls that remind: each reminding call is shown, the others end.
    /// </summary>
    public void OnParkReminderUpdate(ParkReminderList e)
    {
      if (e == null || e.ParkedCalls == null)
      {
        return;
      }

      var reminding = new HashSet<string>();
      foreach (ParkReminderInfo info in e.ParkedCalls.Where(info => info.Reminding))
      {
        string key = ReminderKey(info);
        reminding.Add(key);
        AddNotification(key, call =>
        {
          call.CIDNum = info.Number;
          call.CIDName = info.Number;
          call.ParkingOrbitMultisiteId = info.MsmID;
          call.ParkingOrbitExtension = info.Orbit;
        });
      }

      List<string> ended;
      lock (notificationsLock)
      {
        ended = notifications.Keys.Where(key => key.StartsWith(ReminderPrefix) && !reminding.Contains(key)).ToList();
      }
      ended.ForEach(EndNotification);
    }

    /// <summary>
    /// Raises <see cref="NewCall"/> again for every parked call shown, so a refreshed list shows them all.
    /// </summary>
    public void RefreshParkedCalls()
    {
      List<CallImpl> calls;
      lock (notificationsLock)
      {
        calls = notifications.Values.ToList();
      }

      foreach (CallImpl call in calls)
      {
        RaiseNewCall(call);
      }
    }

    private const string ReminderPrefix = "reminder:";

    private static string ReminderKey(ParkReminderInfo info)
    {
      return ReminderPrefix + info.Orbit + "-" + info.MsmID;
    }

    private void OnParkingOrbit(ParkingOrbit orbit, BLFState state)
    {
      if (orbit == null)
      {
        return;
      }

      if (state != BLFState.Parked)
      {
        EndNotification(orbit.UniqueId);
        return;
      }

      if (!parkedCallsHelper.UserWantsParkedCallNotification(orbit) && !parkedCallsHelper.IsParkedForMe(orbit))
      {
        return;
      }

      AddNotification(orbit.UniqueId, call =>
      {
        call.CIDNum = orbit.CidNumber;
        call.CIDName = string.IsNullOrEmpty(orbit.CidName) ? orbit.CidNumber : orbit.CidName;
        call.ParkingOrbitMultisiteId = orbit.ParkingOrbitMultisiteId;
        call.ParkingOrbitExtension = orbit.Extension;
        call.SetParkedForInfo(orbit);
      });
    }

    private void AddNotification(string key, Action<CallImpl> fill)
    {
      if (phone == null)
      {
        return;
      }

      CallImpl call;
      lock (notificationsLock)
      {
        if (notifications.ContainsKey(key))
        {
          return;
        }

        call = new CallImpl(phone) { IsParkedCallNotification = true, StartTime = DateTime.Now, State = new CallState(CallState.State.STATE_PARKED) };
        notifications.Add(key, call);
      }

      fill(call);
      Trace.Instance.TraceVerbose("ParkToCurrentConverter: parked call " + key + " from " + call.CIDNum);
      RaiseNewCall(call);
    }

    private void EndNotification(string key)
    {
      CallImpl call;
      lock (notificationsLock)
      {
        if (!notifications.TryGetValue(key, out call))
        {
          return;
        }
        notifications.Remove(key);
      }

      call.State = new CallState(CallState.State.STATE_ENDED);
      call.Update();
    }

    private void RaiseNewCall(Call call)
    {
      NewCall?.Invoke(this, call);
    }
  }
}
