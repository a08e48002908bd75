namespace Fensatix.Interact.UI
{
    /// <summary>
    /// What the notification area icon is notifying about.
    /// </summary>
    public enum CATSNotifyTypes
    {
        Startup,
        Lite,
        PCA,
        Update,
    }
}
