/*
 * Contract through which sync code reads presence, appointment and do-not-disturb settings from
 * the Fensatix system. Through it the code also sets presence and DND, lists calls, checks
 * connection to the system and to Lync, and subscribes to presence, DND and new-call events.
 */
using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using IPCInterface;

namespace Fensatix.Interact.Logic.Sync.Adapters
{
    public interface FensatixSystemFacade
    {
        Presence Presence { get; }
        bool DoNotDisturbEnabled { get; }
        bool CallStateSyncEnabled { get; }
        bool PresenceSyncEnabled { get; }
        bool AppointmentSyncEnabled { get; }

        bool InitializeFromFensatixPresence { get; }

        /// <summary>
        /// Each substitute Presence here is declared beside a matching ModifyPresenceWhen flag;
        /// ModifyDndWhenLocked has no matching Presence value.
        /// </summary>
        Presence InACallPresence { get; }

        bool ModifyPresenceWhenLyncIsInACall { get; }

        Presence InactiveAwayPresence { get; }

        bool ModifyPresenceWhenInactiveAway { get; }

        Presence LockedPresence { get; }

        bool ModifyPresenceWhenLocked { get; }

        bool DoNotDisturbSyncEnabled { get; }
        bool InitializeFromFensatixDND { get; }

        bool ModifyDndWhenLocked { get; }

        bool OverrideAtHome { get; }

        bool OverrideOnBusinessTrip { get; }

        bool OverrideOnVacation { get; }

        OutlookPresenceSetting DefaultAppointmentPresence { get; }

        bool ShouldIgnoreFree { get; }
        bool ShouldIgnoreTentative { get; }

        bool AllowOverrideInAMeeting { get; }
        bool AllowOverrideBusy { get; }
        bool AllowOverrideOutOfOffice { get; }

        bool IsConnected { get; }
        bool ConnectedToLync { get; }

        event PresenceChangedEventHandler PresenceChanged;
        event DoNotDisturbChangedEventHandler DoNotDisturbChanged;
        event NewCallEventHandler NewCall;

        /// <summary>
        /// Setting presence returns a bool, while setting DND returns nothing; both take a reason
        /// string.
        /// </summary>
        bool SetPresenceTo(Presence presence, string reason);

        void SetDoNotDisturbTo(bool value, string reason);

        IEnumerable<CallAdapter> GetCalls();

        /// <summary>
        /// Has the same signature as on CallStateToLyncAvailabilitySynchronizer and maps a call
        /// activity state to a user-selectable availability.
        /// </summary>
        UserSelectableLyncAvailability GetUserSelectedAvailabilityFor(CallActivityState state);
        void LockIfLocked();
        void Start();
        void Stop();
    }
}
