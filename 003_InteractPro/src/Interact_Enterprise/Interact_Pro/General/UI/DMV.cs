using System;
using System.Collections.Generic;

using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Crash reporter for the list controls: marks an exception with its cause and reports it once,
    /// until Restart starts a new reporting round.
    /// </summary>
    internal static class DMV
    {
        internal enum VehicleCause
        {
            NonFatalError,
            FatalError
        }

        static readonly object _lockObject = new object();
        static readonly HashSet<string> markedVehicles = new HashSet<string>();

        /// <summary>
        /// Reports the exception unless the same fault was already reported in this round.
        /// </summary>
        internal static void MarkVehicle(Exception ex, VehicleCause cause, IDictionary<string, string> data)
        {
            if ( ex == null )
            {
                return;
            }

            string key = cause + ":" + ex.GetType().FullName + ":" + ex.TargetSite;
            lock (_lockObject)
            {
                if ( !markedVehicles.Add(key) )
                {
                    return;
                }
            }

            AppCenterWrapper.TrackHandledException(ex, "DMV." + cause, data);
        }

        /// <summary>
        /// Starts a new reporting round: faults already marked are reported again when they recur.
        /// </summary>
        internal static void Restart()
        {
            lock (_lockObject)
            {
                markedVehicles.Clear();
            }
        }
    }
}
