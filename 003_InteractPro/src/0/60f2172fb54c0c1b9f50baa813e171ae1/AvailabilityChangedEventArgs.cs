/*
 * Event data that bundles an availability snapshot with a custom activity text and its numeric id;
 * the constructor sets all three, and code outside the class cannot change them.
 */
using System;

using DataClasses = Fensatix.Interact.Logic.Sync.DataClasses;

namespace Fensatix.Interact.Logic.Sync
{
    public class AvailabilityChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Stores the arguments exactly as given, with no null or range checks.
        /// </summary>
        public AvailabilityChangedEventArgs(DataClasses.LyncAvailabilityInfo availabilityInfo, string customActivity, int customActivityId)
        {
            AvailabilityInfo = availabilityInfo;
            CustomActivity = customActivity;
            CustomActivityId = customActivityId;
        }

        public DataClasses.LyncAvailabilityInfo AvailabilityInfo { get; private set; }
        public string CustomActivity { get; private set; }
        public int CustomActivityId { get; private set; }
    }
}
