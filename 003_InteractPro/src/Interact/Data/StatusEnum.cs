/*
 * Lists status kinds numbered 0 to 7; UnDefined is the default value.
 */
namespace Fensatix.Interact.Data
{
    public enum StatusEnum
    {
        UnDefined,
        CallsInQueue,
        LongestWaitTime,
        LongestWaitSec,
        ACDCalls,
        Priority,
        queue0Num,
        queue0Time
    }
}
