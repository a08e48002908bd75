using System;
using System.Globalization;
using System.Threading;

namespace Fensatix.Utility {
    /// <summary>
    /// The other names the Pro code writes to the trace with; each forwards to the level it stands for.
    /// </summary>
    public partial class Trace {
        /// <summary>Levels of a formatted trace line.</summary>
        public enum TraceLevels {
            Always,
            Error,
            Warning,
            General,
            Verbose
        }

        private static readonly ThreadLocal<int> indentLevel = new ThreadLocal<int>(() => 0);

        private static string Indented(object data) {
            string text = Convert.ToString(data, CultureInfo.InvariantCulture);
            return indentLevel.Value == 0 ? text : new string(' ', 2 * indentLevel.Value) + text;
        }

        private static string Formatted(string format, object[] args) {
            if (args == null || args.Length == 0) {
                return format;
            }
            try {
                return string.Format(CultureInfo.InvariantCulture, format, args);
            } catch (FormatException) {
                return format + " " + string.Join(", ", args);
            }
        }

        public static void Info(Trace trace, object data) => trace.TraceInformation(Indented(data));
        public static void Warn(Trace trace, object data) => trace.TraceWarning(Indented(data));

        public void Info(object data) => TraceInformation(Indented(data));
        public void Out(object data) => TraceInformation(Indented(data));
        public void FileFormat(object data) => TraceInformation(Indented(data));
        public void LogMessage(object data) => TraceInformation(Indented(data));
        public void LogMessage(string format, params object[] args) => TraceInformation(Indented(Formatted(format, args)));
        public void LogAppMessage(object data) => TraceInformation(Indented(data));
        public void WriteClientLine(object data) => TraceInformation(Indented(data));
        public void WriteShowMessage(object data) => TraceInformation(Indented(data));
        public void Write(object data) => TraceInformation(Indented(data));
        public void write(string format, params object[] args) => TraceInformation(Indented(Formatted(format, args)));

        public void Debug(object data) => TraceVerbose(Indented(data));
        public void DebugMessage(object data) => TraceVerbose(Indented(data));
        public void Detail(object data) => TraceVerbose(Indented(data));
        public void TraceDebug(object data) => TraceVerbose(Indented(data));
        public void LogMethod(string methodName) => TraceVerbose(Indented(methodName));
        public void debug(object data) => TraceVerbose(Indented(data));
        public void trace(object data) => TraceVerbose(Indented(data));
        public void Log(object data) => TraceVerbose(Indented(data));
        public void Verbose(string format, params object[] args) => TraceVerbose(Indented(Formatted(format, args)));
        public void Command(string format, params object[] args) => TraceVerbose(Indented(Formatted(format, args)));
        public void traceDebug(object resultCode, object data) => TraceVerbose(Indented(resultCode + ": " + data));

        public void Warning(object data) => TraceWarning(Indented(data));
        public void warn(object data) => TraceWarning(Indented(data));

        public void Error(object data) => TraceError(data);
        public void Error(string message, Exception e) => TraceError(message, e);
        public void WriteError(object data) => TraceError(data);
        public void LogError(object data) => TraceError(data);
        public void Exception(Exception e) => TraceError(e);
        public void DumpException(Exception e) => TraceError(e);
        public void LogException(Exception e) => TraceError(e);
        public void TraceException(Exception e) => TraceError(e);
        public void WriteException(Exception e) => TraceError(e);
        public void WriteLine(Exception e) => TraceError(e);
        public void writeException(Exception e) => TraceError(e);

        /// <summary>Writes at the level named by a logging level (e.g. Common.Logging's Error, Warn, Info).</summary>
        public void Log<TLevel>(TLevel level, object data) where TLevel : struct {
            switch (level.ToString()) {
                case "Fatal":
                case "Error":
                    TraceError(data);
                    break;
                case "Warn":
                    TraceWarning(Indented(data));
                    break;
                case "Info":
                    TraceInformation(Indented(data));
                    break;
                default:
                    TraceVerbose(Indented(data));
                    break;
            }
        }

        /// <summary>Writes a message and its exception at the level named by a logging level.</summary>
        public void Log<TLevel>(TLevel level, object data, Exception e) where TLevel : struct => Log(level, data + Environment.NewLine + e);

        /// <summary>Writes a line at the given level.</summary>
        public void FormattedLine(string line, TraceLevels level) {
            switch (level) {
                case TraceLevels.Error:
                    TraceError(line);
                    break;
                case TraceLevels.Warning:
                    TraceWarning(Indented(line));
                    break;
                case TraceLevels.Always:
                case TraceLevels.General:
                    TraceInformation(Indented(line));
                    break;
                default:
                    TraceVerbose(Indented(line));
                    break;
            }
        }

        /// <summary>Indents the lines this thread writes next, until <see cref="unindent"/>.</summary>
        public void indent() => indentLevel.Value++;

        public void unindent() => indentLevel.Value = Math.Max(0, indentLevel.Value - 1);
    }

    /// <summary>
    /// Trace.Instance.Trace(...): a member cannot bear its class's name, so these are extensions.
    /// </summary>
    public static class TraceExtensions {
        public static void Trace(this Trace trace, object data) {
            if (data is Exception) {
                trace.TraceError(data);
            } else {
                trace.TraceVerbose(data);
            }
        }

        public static void Trace(this Trace trace, System.Diagnostics.TraceLevel level, object data) {
            switch (level) {
                case System.Diagnostics.TraceLevel.Error:
                    trace.TraceError(data);
                    break;
                case System.Diagnostics.TraceLevel.Warning:
                    trace.TraceWarning(data);
                    break;
                case System.Diagnostics.TraceLevel.Info:
                    trace.TraceInformation(data);
                    break;
                default:
                    trace.TraceVerbose(data);
                    break;
            }
        }
    }
}
