namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Which parked calls the park list shows (server parameter: 0 = disabled, 1 = all calls, 2 = local filter only).
    /// </summary>
    public enum ParkListFilterMode
    {
        Disabled = 0,
        DefaultAllCalls = 1,
        LocalFilterOnly = 2
    }
}
