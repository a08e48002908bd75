using System;
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Phone
{
    public partial class Phone
    {
        /// <summary>
        /// Predicates the call lists of the phone are filtered with
        /// </summary>
        private static class CachedDelegates
        {
            internal static class CallFilters
            {
                /// <summary>
                /// The call is talking (connected, not held)
                /// </summary>
                internal static readonly Predicate<Call> IsActiveState = call => call.IsActive;

                /// <summary>
                /// The call has not ended yet
                /// </summary>
                internal static readonly Predicate<Call> CanEndCall = call => !call.Ended;

                /// <summary>
                /// The call is held
                /// </summary>
                internal static readonly Predicate<Call> IsInEffectiveState = call => call.State != null && call.State.IsOnHold;

                /// <summary>
                /// The call waits for its recording to start
                /// </summary>
                internal static readonly Predicate<Call> HasDelayedRecordStart = call => call.DelayedRecordStart;
            }
        }

        /// <summary>
        /// Conference events: the conference manager follows them
        /// </summary>
        private bool conferenceHandler(PCPEvent pcpEvent)
        {
            App.ConferenceIdEvent conferenceEvent = pcpEvent as App.ConferenceIdEvent;
            if (ConferenceMgr == null || conferenceEvent == null)
                return false;
            ConferenceMgr.HandlePcpEvent(conferenceEvent);
            return true;
        }
    }

    /// <summary>
    /// ACD busy reasons of the phone: the index where the busy reasons begin (below it are the
    /// fixed states) and their names, from the phone parameters.
    /// </summary>
    public static class ACDBusyReasons
    {
        /// <summary>
        /// Bit of a busy reason value that means "logged out of the queues"
        /// </summary>
        public const int BUSY_ACD_LOGOUT = 0x100;

        private static readonly object reasonsLock = new object();
        private static int busyReasonIndex;
        private static List<string> reasons = new List<string>();

        /// <summary>
        /// First busy reason number
        /// </summary>
        public static int BusyReasonIndex
        {
            get { lock (reasonsLock) { return busyReasonIndex; } }
        }

        /// <summary>
        /// Names of the busy reasons, the first numbered BusyReasonIndex
        /// </summary>
        public static IList<string> Reasons
        {
            get { lock (reasonsLock) { return reasons.ToList(); } }
        }

        public static void SetBusyReasons(int startIndex, IEnumerable<string> names)
        {
            lock (reasonsLock)
            {
                busyReasonIndex = startIndex;
                reasons = names == null ? new List<string>() : names.Where(n => n != null).Select(n => n.Trim()).ToList();
            }
        }
    }
}
