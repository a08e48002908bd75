using Fensatix.Interact.Logic;
using System;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// <see cref="Enum"/> to identify possible presence states.
    /// </summary>
    /// <remarks>The phone supports the following enumeration of indexes
    /// for presence.  See ProcPhonePresenceByIndex for implementation.</remarks>
    public enum Presence
    {
        Unknown = -1,
        InOffice = 0,
        AtAMeeting = 1,
        OnVacation = 2,
        OnBusinessTrip = 3,
        AtHome = 4,
        Away = 5,
        Busy = 6,
        None = InOffice,
        DND = 8,
        DND_OVERRIDE = 9,
        NONE_OVERRIDE = 10,
        TELEWORKER = 11,
        VOICEMAIL = 12,
        LunchBreak = 13,
        AllNightMeeting = 14,
        EmergencyMeeting = 15,
        MustLeave = 16,
        Custom = 17,
        Free = None,
        Available = InOffice,
        DoNotDisturb = DND,
        InACall = Busy,
        OutOfOffice = Away,
        InAMeeting = AtAMeeting
    };
}
