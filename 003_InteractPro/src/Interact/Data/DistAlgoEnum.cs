namespace Fensatix.Interact.Data
{
    public enum DistAlgoEnum
    {
        RingAll,
        LongestIdle,
        LinearPriority,
        SeqRoundRobin,
    }
}
