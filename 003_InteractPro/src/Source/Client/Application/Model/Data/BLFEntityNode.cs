namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Values shared by the BLF status nodes of entities (queues, agents).
    /// </summary>
    public static class BLFEntityNode
    {
        /// <summary>
        /// Longest time in seconds between two status packets of one node; status older than that is stale.
        /// </summary>
        public const int STATUS_PKT_INTERVAL_MAX = 60;
    }
}
