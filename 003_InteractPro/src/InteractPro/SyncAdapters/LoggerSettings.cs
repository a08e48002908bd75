using Fensatix.Utility;

namespace Fensatix.Interact.Logic.Sync.Helpers
{
    /// <summary>
    /// Whether the Lync synchronization writes its progress to the trace.
    /// </summary>
    public static class LoggerSettings
    {
        /// <summary>Writes the Lync adapter's progress; on by default</summary>
        public static bool TraceLync { get; set; } = true;

        public static void Trace(Fensatix.Utility.Trace trace, string message)
        {
            if (TraceLync && trace != null)
                trace.TraceVerbose("[Lync] " + message);
        }
    }
}
