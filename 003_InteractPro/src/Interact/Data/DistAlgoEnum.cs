/*
 * Lists distribution algorithms numbered 0 to 3, with DistAlgoNone at -1 and two aliases.
 */
namespace Fensatix.Interact.Data
{
    public enum DistAlgoEnum
    {
        RingAll,
        LongestIdle,
        LinearPriority,
        SeqRoundRobin,
        DistAlgoNone = -1,
        DistAlgoRingAll = RingAll,
        CYCLIC = SeqRoundRobin,
    }
}
