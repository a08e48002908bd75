using System.Collections.Generic;
using Fensatix.Analytics;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Launcher
{
    /// <summary>
    /// The analytics the launcher reports besides its own: each area hands its recorder over once it is in use.
    /// </summary>
    public static class LauncherConfig
    {
        private static readonly object analyticsLock = new object();
        private static readonly List<AnalyticsRecorder> analytics = new List<AnalyticsRecorder>();

        public static void SetAnalytic(AnalyticsRecorder recorder)
        {
            lock (analyticsLock)
            {
                if (recorder == null || analytics.Contains(recorder))
                {
                    return;
                }
                analytics.Add(recorder);
            }
            Trace.Instance.TraceInformation("Launcher analytics added: " + recorder.GetType().Name);
        }

        /// <summary>The recorders handed over so far</summary>
        public static IList<AnalyticsRecorder> Analytics
        {
            get
            {
                lock (analyticsLock)
                {
                    return analytics.ToArray();
                }
            }
        }
    }
}
