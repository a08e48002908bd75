
namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Different types of notification periods
    /// </summary>
    public enum NotificationPeriod
    {
        ActiveCalls = 0,
        Timed = 1
    }
}
