/*
 * Lists alarm levels; Unknown is 0, and NONE is an alias for it.
 */
namespace Fensatix.Interact.Data
{
    public enum QueueAlarmState
    {
        Unknown,
        Green,
        Yellow,
        Red,
        NONE = Unknown
    }
}
