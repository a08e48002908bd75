using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// Levels of the synchronization's log lines.
    /// </summary>
    public enum LogLevel
    {
        Verbose,
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// Writes the synchronization's formatted log lines to the program trace at their level.
    /// </summary>
    public static class Log
    {
        public static void TraceIf(LogLevel level, string format, params object[] args)
        {
            string message = args == null || args.Length == 0 ? format : string.Format(format, args);
            switch (level)
            {
                case LogLevel.Error:
                    Trace.Instance.Error(message);
                    break;
                case LogLevel.Warning:
                    Trace.Instance.TraceWarning(message);
                    break;
                case LogLevel.Information:
                    Trace.Instance.Info(message);
                    break;
                default:
                    Trace.Instance.Debug(message);
                    break;
            }
        }
    }
}
