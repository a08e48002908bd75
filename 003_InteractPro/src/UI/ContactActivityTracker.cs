/*
 * Keeps per-type counts of running contact downloads and folds them into a single ActivityState
 * that drives a status message. Starting an activity raises its count at once; ending one hands
 * the type's DelayedEventRaiser to a helper, and the count only drops when that raiser's Fire
 * event runs DecrementActivity. Both paths update the counts and State under syncRoot and
 * recompute State from the keys that remain. They raise ActivityStateChanged after releasing the
 * lock, and only when the state differs.
 */
using System;
using System.Collections.Generic;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.Properties;
using Fensatix.Interact.Utility;
using Singletons;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Tracks contact iteration activity for the purposes of displaying a "checking for new contacts" message.
    /// 
    /// Instantiate a separate activities tracker per contact grid control so that a message can be shown per
    /// grid instead of showing the same message in all grids.
    /// </summary>
    public class ContactActivityTracker
    {
        public enum ActivityState
        {
            None,
            ServerOnly,
            OutlookOnly,
            ServerAndOutlook
        }

        private ActivityState state = ActivityState.None;
        private readonly object syncRoot = new object();
        /// <summary>
        /// Holds a key only while its count is at least one, because IncrementActivity adds a key
        /// at 1 and DecrementActivity removes it at zero. ComputeState can therefore test for the
        /// key instead of reading values.
        /// </summary>
        private readonly Dictionary<ContactsMgr.ActivityType, int> activityCounts = new Dictionary<ContactsMgr.ActivityType, int>();
        /// <summary>
        /// Only the two download types have a raiser, each its own, so a pending end for server
        /// contacts is kept apart from one for Outlook contacts.
        /// </summary>
        private readonly Dictionary<ContactsMgr.ActivityType, DelayedEventRaiser> delayedEndRaisers = new Dictionary<ContactsMgr.ActivityType, DelayedEventRaiser>
        {
            { ContactsMgr.ActivityType.DownloadingServerContacts, new DelayedEventRaiser(EmbeddedBinaryReader.ReadInt32(392136)) },
            { ContactsMgr.ActivityType.DownloadingOutlookContacts, new DelayedEventRaiser(EmbeddedBinaryReader.ReadInt32(392144)) }
        };

        public ContactActivityTracker()
        {
            // These subscriptions are the only route by which counts go down, so they must exist
            // before any ending is reported.
            delayedEndRaisers[ContactsMgr.ActivityType.DownloadingServerContacts].Fire += new EventHandler(OnServerContactsDelayElapsed);
            delayedEndRaisers[ContactsMgr.ActivityType.DownloadingOutlookContacts].Fire += new EventHandler(OnOutlookContactsDelayElapsed);
        }

        public ActivityState State
        {
            get
            {
                return state;
            }

            private set
            {
                state = value;
            }
        }

        public string Message
        {
            get
            {
                return GetMessageForState(State);
            }
        }

        /// <summary>
        /// None and any value outside the enum reach the default branch and give an empty string,
        /// so a grid can show the result without a null check.
        /// </summary>
        public static string GetMessageForState(ActivityState state)
        {
            switch (state)
            {
                case ActivityState.ServerOnly: return InstanceHolder1378.c6f729e9985d9d9ea1be576161f28a9db();
                case ActivityState.OutlookOnly: return Resources.CheckingForOutlookContacts;
                case ActivityState.ServerAndOutlook: return Resources.CheckingForNewContacts;
                case ActivityState.None:
                default: return string.Empty;
            }
        }

        public event EventHandler<ActivityState> ActivityStateChanged;

        private void OnServerContactsDelayElapsed(object sender, EventArgs e)
        {
            DecrementActivity(ContactsMgr.ActivityType.DownloadingServerContacts);
        }

        private void OnOutlookContactsDelayElapsed(object sender, EventArgs e)
        {
            DecrementActivity(ContactsMgr.ActivityType.DownloadingOutlookContacts);
        }

        public void ContactsActivityStarted(ContactsMgr.ActivityType type)
        {
            IncrementActivity(type);
        }

        private void IncrementActivity(ContactsMgr.ActivityType type)
        {
            ActivityState oldState;
            ActivityState newState;
            lock (syncRoot)
            {
                if (activityCounts.ContainsKey(type))
                {
                    activityCounts[type]
                        = activityCounts[type] + 1;
                }
                else
                {
                    activityCounts.Add(type, 1);
                }

                // Old and new states are captured inside the lock, so the comparison reflects this
                // change alone even if another thread updates the counts right after.
                oldState = State;
                State = ComputeState();
                newState = State;
            }

            RaiseIfChanged(newState, oldState);
        }

        private ActivityState ComputeState()
        {
            // The combined case is tested first, or the server-only check would return before
            // Outlook activity was seen. For example, a server count of 2 and an Outlook count of
            // 1 yield ServerAndOutlook; once the Outlook key is removed, the same server count
            // yields ServerOnly. Counts for other activity types never affect the result.
            if (activityCounts.ContainsKey(ContactsMgr.ActivityType.DownloadingServerContacts))
            {
                if (activityCounts.ContainsKey(ContactsMgr.ActivityType.DownloadingOutlookContacts))
                {
                    return ActivityState.ServerAndOutlook;
                }
            }

            if (activityCounts.ContainsKey(ContactsMgr.ActivityType.DownloadingServerContacts))
            {
                return ActivityState.ServerOnly;
            }

            if (activityCounts.ContainsKey(ContactsMgr.ActivityType.DownloadingOutlookContacts))
            {
                return ActivityState.OutlookOnly;
            }

            return ActivityState.None;
        }

        private void RaiseIfChanged(ActivityState newState, ActivityState oldState)
        {
            if (newState != oldState)
            {
                var eh = ActivityStateChanged;
                if (eh == null)
                {
                    return;
                }

                eh(this, newState);
            }
        }

        public void ContactsActivityEnded(ContactsMgr.ActivityType type)
        {
            // The dictionary indexer throws KeyNotFoundException for any type other than the two
            // download types, since only those have raisers.
            Sentinel71.cf826aee1cfcd3bc4dd484ad24f974eae(delayedEndRaisers[type]);
        }

        private void DecrementActivity(ContactsMgr.ActivityType type)
        {
            ActivityState oldState;
            ActivityState newState;
            lock (syncRoot)
            {
                // A decrement for a type with no entry leaves the counts and the State unchanged,
                // so nothing is raised. For example, a server count of 2 drops to 1 and State
                // stays ServerOnly; a further decrement removes the key and State becomes None.
                if (activityCounts.ContainsKey(type))
                {
                    activityCounts[type]
                        = activityCounts[type] - 1;
                    if (activityCounts[type] == 0)
                    {
                        activityCounts.Remove(type);
                    }
                }
                
                oldState = State;
                State = ComputeState();
                newState = State;
            }

            RaiseIfChanged(newState, oldState);
        }
    }
}
