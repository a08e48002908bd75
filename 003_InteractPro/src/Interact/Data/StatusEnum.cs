namespace Fensatix.Interact.Data
{
    public enum StatusEnum
    {
        UnDefined,
        CallsInQueue,
        LongestWaitTime
    }
}
