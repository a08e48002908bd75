using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Writes the bars' messages to the trace, marked with the thread that wrote them.
    /// </summary>
    public static class Log
    {
        public static void Info(int threadId, string message)
        {
            Trace.Instance.Info("[" + threadId + "] " + message);
        }
    }
}
