/*
 * Contract for pushing availability and custom activities to Lync. It reports sign-in,
 * availability changes, inactivity and in-call transitions through events, and it hands out the
 * underlying LyncClientAdapter.
 */
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Logic.Sync.DataClasses;
using System;

namespace Fensatix.Interact.Logic.Sync
{
    // Keeps Lync in sync Fensatix system
    public interface LyncAvailabilitySynchronizer
    {
        LyncAvailabilityInfo AvailabilityInfo { get; }
        string CustomActivity { get; }
        int CustomActivityId { get; }
        bool IsInactive { get; }

        event EventHandler ClientSignedIn;
        event EventHandler<AvailabilityChangedEventArgs> AvailabilityInfoChanged;
        event EventHandler BecomeInactiveAway;
        event EventHandler BecomeActive;
        event EventHandler InACall;

        /// <summary>
        /// The plain update returns a bool; the forced variant returns nothing.
        /// </summary>
        bool UpdateLyncServerWithAvailabilityInfo(LyncAvailabilityInfo info);
        void ForceUpdateLyncServerWithAvailabilityInfo(LyncAvailabilityInfo info);
        /// <summary>
        /// A custom activity is chosen by an integer id, the same kind of value CustomActivityId
        /// exposes.
        /// </summary>
        bool UpdateLyncServerWithCustomActivity(int customActivityId);
        LyncClientAdapter GetLyncClient();
        void Start();
        void Stop();
    }
}
