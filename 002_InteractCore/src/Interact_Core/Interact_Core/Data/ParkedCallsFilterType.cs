
/*
 * Parked-call filters; each name after CallsParkedByMe is an alias of Unknown (0), AllParkedCalls
 * (1) or CallsParkedByMe (2).
 */
namespace Fensatix.Interact.Data
{
    /// <summary>
    /// parked calls filter options
    /// </summary>
    public enum ParkedCallsFilterType
    {
        Unknown = 0,
        AllParkedCalls,
        CallsParkedByMe,
        NoSelection = Unknown,
        NoFilter = AllParkedCalls,
        Group = AllParkedCalls,
        ParkedByMe = CallsParkedByMe,
        Personal = CallsParkedByMe
    }
}
