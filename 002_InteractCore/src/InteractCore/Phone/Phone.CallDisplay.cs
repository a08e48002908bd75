using System;
using System.Linq;
using NAudio.Wave;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// How many times a ringtone plays
    /// </summary>
    public enum Repeat
    {
        Once,
        Forever
    }

    /// <summary>
    /// The phone's audio as the call list reads it
    /// </summary>
    public partial class Phone
    {
        /// <summary>
        /// A call of the phone has its audio up (the phone is off hook).
        /// </summary>
        public bool OffHook
        {
            get { return ActiveCalls.Any(c => c.HasAudioChannel); }
        }

        public bool IsOffHook()
        {
            return OffHook;
        }

        /// <summary>
        /// The phone is talking on a call (connected, not held).
        /// </summary>
        public bool IsOnCall()
        {
            return ActiveCalls.Any(c => c.IsActive && !c.OnHold);
        }

        /// <summary>
        /// Raised when the phone's configuration changes (its appearances are configured anew).
        /// </summary>
        public event EventHandler ConfigurationUpdate
        {
            add { AppearancesChanged += value; }
            remove { AppearancesChanged -= value; }
        }

        /// <summary>
        /// A click on a call entry retrieves the focus to its call (the focus retrieve depth is set).
        /// </summary>
        public bool IsCursorInCheckZone()
        {
            return FocusRetrieveDepth != Fensatix.Interact.Server.FocusRetrieveDepth.None;
        }

        /// <summary>
        /// Makes the call the current one without carrying a command out on it.
        /// </summary>
        public void SetCallCommandNotSafeToCall(Call call, string reason)
        {
            if (call == null)
                return;
            Fensatix.Utility.Trace.Instance.TraceInformation("Focus retrieved to call " + call.ID + (reason == null ? string.Empty : ": " + reason));
            SetState(CallCmdIndex.Idle, call);
        }
    }

    /// <summary>
    /// The ringtones the call list plays on a Verge phone's devices
    /// </summary>
    public static class VergePhoneRingtones
    {
        public static void PlayRingtone(this VergePhone phone, WispDeviceType type, Repeat repeat, RingtoneName ringtone, EventHandler<StoppedEventArgs> onStopped)
        {
            phone.StartRinging(type, repeat == Repeat.Forever ? int.MaxValue : 1, ringtone, onStopped);
        }

        public static void StopRingtone(this VergePhone phone)
        {
            phone.StopAllRinging();
        }
    }
}
