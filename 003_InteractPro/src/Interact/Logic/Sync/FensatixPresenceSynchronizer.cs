/*
 * Contract for pushing presence and do-not-disturb to the Fensatix system and reading them back.
 * It exposes sync settings and PC lock state, and it updates the system from either a presence/DND
 * pair or a single optional presence. It raises presence-info, presence and lock events.
 */
using Fensatix.Interact.Logic.Sync.DataClasses;
using Fensatix.Interact.Data;
using IPCInterface;
using System;

namespace Fensatix.Interact.Logic.Sync
{
    // Keeps Fensatix system in sync with user presence
    public interface FensatixPresenceSynchronizer
    {
        bool InitializeFromFensatixPresence { get; }
        bool InitializeFromFensatixDND { get; }
        bool DoNotDisturbSyncEnabled { get; }
        OutlookPresenceSetting DefaultAppointmentPresence { get; }
        bool AppointmentSyncEnabled { get; }
        bool PresenceSyncEnabled { get; }

        bool PcIsLocked { get; }
        bool PcIsExitingLocked { get; }

        bool ShouldIgnoreFree { get; }
        bool ShouldIgnoreTentative { get; }
        bool IsLync { get; }
        bool IsOC { get; }

        event PresenceInfoChangedEventHandler PresenceInfoChanged;
        event PresenceApptChangedEventHandler PresenceChanged;

        bool UpdateFensatixSystemWithPresenceInfo(PresenceDNDPair pair, string reason);
        /// <summary>
        /// Unlike the pair overload, this one takes a nullable presence; both take a reason string
        /// and return a bool.
        /// </summary>
        bool UpdateFensatixSystemWithPresence(Presence? presence, string reason);

        PresenceDNDPair GetPresenceInfo();

        void Start();
        void Stop();

        /// <summary>
        /// GoInactiveAway takes the presence to use, while the force argument of GoActive defaults
        /// to false.
        /// </summary>
        void GoInactiveAway(Presence presence);
        void GoInACallInLync();
        void RaisePresenceInfoChanged(PresenceDNDPair pair);
        void GoActive(bool force = false);

        event EventHandler PcLocked;
        event EventHandler PcUnlocked;
    }

    /// <summary>
    /// The two presence events use different argument types, PresenceInfoChangedEventArgs and
    /// PresenceChangedEventArgs.
    /// </summary>
    public delegate void PresenceInfoChangedEventHandler(object sender, PresenceInfoChangedEventArgs a);
    public delegate void PresenceApptChangedEventHandler(object sender, PresenceChangedEventArgs a);
}
