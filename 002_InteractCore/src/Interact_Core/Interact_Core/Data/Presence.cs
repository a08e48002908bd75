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
        Busy = 6
    };
}
