/*
 * Busy reasons: Unknown, WrapUp and Idle are negative (-3 to -1), and the rest count up from
 * AdminFunction at 0.
 */
namespace Fensatix.Interact.Data
{
    public enum BusyReasonEnum
    {
        Unknown = -3,
        WrapUp = -2,
        Idle = -1,
        AdminFunction = 0,
        LoggedOut,
        NoAnswer,
        OnCall,
        Ringing,
        CallOnHold,
        Break,
        Lunch,
        Research,
        Meeting,
        Other,
        /// <summary>
        /// MaxReasonCnt is 11, one past Other; the aliases after it reuse existing values and do
        /// not shift it.
        /// </summary>
        MaxReasonCnt,
        brUnknown = Unknown,
        brNoReason = Idle,
        NA = Unknown
    };
}
