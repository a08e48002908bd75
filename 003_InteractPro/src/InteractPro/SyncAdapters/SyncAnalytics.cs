namespace Fensatix.Analytics
{
    /// <summary>
    /// Records the use of Interact Sync with Lync; handed to the launcher once the Lync client signed in.
    /// </summary>
    public class SyncAnalytics : AnalyticsRecorder
    {
        private SyncAnalytics() : base("Sync") { }

        public static SyncAnalytics Create()
        {
            return new SyncAnalytics();
        }
    }
}
