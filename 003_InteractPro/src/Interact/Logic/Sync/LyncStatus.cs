using System;
using Fensatix.Utility;

namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// A change of the call activity that could not be published because Lync is not connected.
    /// </summary>
    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs()
        {
            Time = DateTime.Now;
        }

        public DateTime Time { get; private set; }
    }

    /// <summary>
    /// Reports the call activity changes that Lync missed while it was not connected.
    /// </summary>
    public static class LyncStatus
    {
        public static event EventHandler<StatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// The last change Lync missed, or null.
        /// </summary>
        public static StatusChangedEventArgs LastMissedStatus { get; private set; }

        public static void StatusCallback(StatusChangedEventArgs args)
        {
            LastMissedStatus = args;
            Trace.Instance.Info("LyncStatus: call activity changed at " + args.Time + " while Lync is not connected.");

            var handler = StatusChanged;
            if (handler != null)
            {
                handler(null, args);
            }
        }
    }
}
