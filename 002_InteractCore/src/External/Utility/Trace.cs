/*
 * Sets up process-wide NLog logging once, when the static Instance is first built, and gives
 * callers level-named methods that prefix each message with the calling method's name. Almost
 * every method writes through the ErrorEvents logger, whose rules send entries by level to the
 * error, info and debug files, an in-memory ring buffer and the console; TraceChatter alone uses
 * the Chatter logger and its own file. Each public method captures a StackTrace and hands it to a
 * NoTry helper inside a try with an empty catch, so a failing write does not reach the caller.
 * Error and critical entries also raise ErrorLogged, and SlurpDebug returns the ring buffer's
 * text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using App;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Fensatix.Utility {
    public partial class Trace {
        private const string ErrorEventsLoggerName = "ErrorEvents";
        private const string InfoLoggerName = "Info";
        private const string DebugLoggerName = "Debug";
        private const string ChatterLoggerName = "Chatter";
        /// <summary>
        /// Byte threshold that EnableExtremelyVerboseLogging sets on file targets: 20971520 is 20 ×
        /// 1048576, so files roll at 20 MB instead of 1 MB.
        /// </summary>
        private const long ArchiveFilesWhenExtremelyVerboseEnabled = 20971520;
        private const long ArchiveFileSize = 1048576; // 1 MB.
        private const string LogFileBaseName = "Interact";
        private const string ChatterFileBaseName = "InteractChatter";
        /// <summary>
        /// The constructor is private, so this is the only instance; it is built, and the global
        /// NLog configuration replaced, when the type is first used.
        /// </summary>
        public static readonly Trace Instance = new Trace();
        /// <summary>
        /// Bound to the ErrorEvents logger, so all entries written through it follow the
        /// ErrorEvents rules below, whatever level is used.
        /// </summary>
        private readonly Logger _debugLogger;
        /// <summary>
        /// Bound to the Chatter logger, whose single rule sends Debug and above to the chatter file
        /// only.
        /// </summary>
        private readonly Logger _infoLogger;
        /// <summary>
        /// Kept as a field so SlurpDebug can read its BufferedText after configuration.
        /// </summary>
        private readonly RingBufferTarget _memoryTarget;
        /// <summary>
        /// Raised synchronously on the logging thread by TraceError and TraceCritical, before the
        /// entry is written.
        /// </summary>
        public event EventHandler ErrorLogged;

        private Trace()
        {
            string logsDir         =  ApplicationHelper.LogsDirectoryPath;
            string archiveDir      =  Path.Combine(logsDir,
                                                   "Archive");
            // Each entry carries the UTC time with a Z suffix, process and thread ids, machine
            // name, Windows user name, level, logger name and message.
            const string layout    =  "${date:universalTime=true:format=yyyy-MM-dd HH:mm:ss.fffZ}/${processid}.${threadid}): ${machinename}/${windows-identity:userName=true}/${level}/${logger}/${message}";

            // All four file targets share the same settings: roll over above 1 MB into the Archive
            // subfolder, keep at most 50 archived files, hold the file open and allow concurrent
            // writes.
            var debugFileTarget    =  new FileTarget      {
                                                          FileName = Path.Combine(logsDir,
                                                                                  "InteractDebug.log"),
                                                          Name = DebugLoggerName,
                                                          ArchiveAboveSize = ArchiveFileSize,
                                                          MaxArchiveFiles = 50,
                                                          ArchiveFileName = Path.Combine(archiveDir,"InteractDebug-SEQUENCE#.COUNTER.log"),
                                                          KeepFileOpen = true,
                                                          ConcurrentWrites = true,
                                                          Layout = layout
                                                      };

            var errorFileTarget =  new FileTarget       {
                                                          FileName = Path.Combine(logsDir,
                                                                                  "InteractError.log"),
                                                          Name = ErrorEventsLoggerName,
                                                          ArchiveAboveSize = ArchiveFileSize,
                                                          MaxArchiveFiles = 50,
                                                          ArchiveFileName = Path.Combine(archiveDir,"InteractError-SEQUENCE#.COUNTER.log"),
                                                          KeepFileOpen = true,
                                                          ConcurrentWrites = true,
                                                          Layout = layout
                                                      };
            var infoFileTarget  =  new FileTarget          {
                                                          FileName = Path.Combine(logsDir,
                                                                                  "InteractInfo.log"),
                                                          Name = InfoLoggerName,
                                                          ArchiveAboveSize = ArchiveFileSize,
                                                          MaxArchiveFiles = 50,
                                                          ArchiveFileName = Path.Combine(archiveDir,"InteractInfo-SEQUENCE#.COUNTER.log"),
                                                          KeepFileOpen = true,
                                                          ConcurrentWrites = true,
                                                          Layout = layout
                                                      };

            var chatterFileTarget =  new FileTarget     {
                                        FileName = Path.Combine(logsDir,
                                                                "InteractChatter.log"),
                                        Name = ChatterLoggerName,
                                        ArchiveAboveSize = ArchiveFileSize,
                                        MaxArchiveFiles = 50,
                                        ArchiveFileName = Path.Combine(archiveDir,"InteractChatter-SEQUENCE#.COUNTER.log"),
                                        KeepFileOpen = true,
                                        ConcurrentWrites = true,
                                        Layout = layout
                                    };

            _memoryTarget = new RingBufferTarget(1000){Layout = layout};
            var consoleTarget = new ConsoleTarget {Layout = layout};

            var config = new LoggingConfiguration();

            // ERROR may go to DEBUG and INFO
            config.LoggingRules.Add(new LoggingRule(ErrorEventsLoggerName, LogLevel.Error, errorFileTarget));
            // Rules take a minimum level, so one entry can match several: an Error entry reaches
            // the error, info and debug files, ring buffer and console; an Info or Warn entry
            // skips the error file; a Debug entry reaches only the debug file, ring buffer and
            // console.
            config.LoggingRules.Add(new LoggingRule(ErrorEventsLoggerName, LogLevel.Info, infoFileTarget));
            config.LoggingRules.Add(new LoggingRule(ErrorEventsLoggerName, LogLevel.Debug, debugFileTarget));
            config.LoggingRules.Add(new LoggingRule(ErrorEventsLoggerName, LogLevel.Debug, _memoryTarget));
            config.LoggingRules.Add(new LoggingRule(ErrorEventsLoggerName, LogLevel.Debug, consoleTarget));
            // No rule admits Trace level yet, so TraceExtremelyVerbose writes nothing until
            // EnableExtremelyVerboseLogging runs.
            config.LoggingRules.Add(new LoggingRule(ChatterLoggerName, LogLevel.Debug, chatterFileTarget));

            // Assigning the configuration replaces any earlier one for the whole process; the
            // loggers are fetched afterwards so they pick it up.
            LogManager.Configuration = config;
            _debugLogger = LogManager.GetLogger(ErrorEventsLoggerName);
            _infoLogger = LogManager.GetLogger(ChatterLoggerName);
        }

        /// <summary>
        /// Only rules that already pass Debug match (debug file, ring buffer, console, chatter),
        /// and each gains Trace; the debug and chatter file targets also move to the 20 MB archive
        /// threshold, while the error and info files stay at 1 MB.
        /// </summary>
        public static void EnableExtremelyVerboseLogging()
        {
            foreach (var rule in LogManager.Configuration.LoggingRules.Where(rule => rule.IsLoggingEnabledForLevel(LogLevel.Debug))) {
                rule.EnableLoggingForLevel(LogLevel.Trace);
                var target = rule.Targets.FirstOrDefault(t => t is FileTarget) as FileTarget;
                if (target != null) {
                    target.ArchiveAboveSize = ArchiveFilesWhenExtremelyVerboseEnabled;
                }
            }
            // Rules were changed in place, so loggers already handed out must be reconfigured for
            // the new Trace level to take effect.
            LogManager.ReconfigExistingLoggers();
        }

        public void WriteLine()
        {
            try {
                // Writes an empty Debug entry with no caller name prefix.
                _debugLogger.Log(LogLevel.Debug, string.Empty);
            } catch (Exception) {
            }
        }

        public void WriteLine(string writeString)
        {
            try {
                // The StackTrace is taken inside this method, so frame 0 is WriteLine and frame 1
                // is its caller; e.g. a call from Connect logs "Connect - text".
                var current = new StackTrace().GetFrame(1).GetMethod().Name + " - " + writeString;
                _debugLogger.Debug(current);
            } catch (Exception) {
            }
        }

        public void TraceCritical(object data)
        {
            try {
                StackTrace st = new StackTrace();
                TraceCriticalNoTry(st, data);
            } catch (Exception) {
                // We're in the middle of an error condition.  We don't want
                // some other error to cause us to lose track of the original
                // problem
            }
        }

        /// <summary>
        /// The StackTrace is built in TraceCritical and passed in, so frame 1 is still
        /// TraceCritical's caller rather than TraceCritical itself.
        /// </summary>
        void TraceCriticalNoTry(StackTrace st,object data)
        {
            string str = st.GetFrame(1).GetMethod().Name + " - " + data;
            EventHandler handle = ErrorLogged;
            // A handler that throws skips the Fatal write below, because the exception goes
            // straight to TraceCritical's empty catch.
            if (handle != null) { handle(this, EventArgs.Empty); }
            _debugLogger.Fatal(str);
        }

        public void TraceError(object data)
        {
            try {
                StackTrace st = new StackTrace();
                TraceErrorNoTrace(st, data);
            } catch (Exception) {
             }
        }

        /// <summary>
        /// Produces two separate Error entries, one for the text and one for the exception, and
        /// raises ErrorLogged twice.
        /// </summary>
        public void TraceError(string s, Exception e)
        {
            TraceError((object)s);
            TraceError((object)e);
        }

        void TraceErrorNoTrace(StackTrace st,object data)
        {
            string str = st.GetFrame(1).GetMethod().Name;
            string fullTraceMessage;
            // An exception is logged as its message and stack trace without the caller name
            // prefix; any other object is logged as "Caller - value".
            if(data is Exception)
            {
                Exception ex = (Exception)data;
                fullTraceMessage = ex.Message + Environment.NewLine + ex.StackTrace;
            }
            else
            {
                fullTraceMessage = str + " - " + data;
            }
            

            EventHandler handle = ErrorLogged;
            if (handle != null) { handle(this, EventArgs.Empty); }
            // As in TraceCriticalNoTry, a throwing ErrorLogged handler prevents this write.
            _debugLogger.Error(fullTraceMessage);
            
        }

        public void TraceWarning(object data)
        {
            try {
                StackTrace st = new StackTrace();
                TraceWarningNoTry(st, data);
            } catch (Exception) {
                
            }
        }

        void TraceWarningNoTry(StackTrace st, object data)
        {
            string str = st.GetFrame(1).GetMethod().Name + " - " + data;
            _debugLogger.Warn(str);
        }

        /// <summary>
        /// Formatting happens outside the try, so a malformed format string throws FormatException
        /// to the caller. With no extra arguments, or non-string data, data is logged as it is;
        /// e.g. ("{0} of {1}", 3, 5) from Load logs "Load - 3 of 5".
        /// </summary>
        public void TraceInformation(object data, params object[] args)
        {
            object newData = data;
            string str = data as string;
            if (str != null) {
                if (args.Length > 0) { newData = string.Format(str, args); }
            }

            try {
                StackTrace st = new StackTrace();
                TraceInformationNoTry(st, newData);
            } catch (Exception) {
            }
        }

        void TraceInformationNoTry(StackTrace st, object data)
        {
            string str = st.GetFrame(1).GetMethod().Name + " - " + data;
            _debugLogger.Info(str);
        }

        public void TraceVerbose(object data)
        {
            try {
                StackTrace st = new StackTrace();
                TraceVerboseNoTry(st, data);
            } catch (Exception) {
            }
        }

        void TraceVerboseNoTry(StackTrace st, object data)
        {
            string str = st.GetFrame(1).GetMethod().Name + " - " + data;
            _debugLogger.Debug(str);
        }

        public void TraceChatter(object data)
        {
            try {
                // Concatenating with an empty string turns null into an empty message; chatter
                // entries carry no caller name.
                _infoLogger.Debug(data + "");
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Logged at Trace level, which no rule accepts until EnableExtremelyVerboseLogging has
        /// run.
        /// </summary>
        public void TraceExtremelyVerbose(object data)
        {
            try {
                StackTrace st = new StackTrace();
                TraceExtremelyVerboseNoTry(st, data);
            } catch (Exception) {
            }
        }

        void TraceExtremelyVerboseNoTry(StackTrace st, object data)
        {
            string str = st.GetFrame(1).GetMethod().Name + " - " + data;
            _debugLogger.Trace(str);
        }

        public void TraceStart()
        {
            try {
                StackTrace st = new StackTrace();
                // With no data the entry reads "Caller - " at Debug level.
                TraceStartNoTry(st, "");
            } catch (Exception) {                
            }
        }
        public void TraceStart(object data)
        {
            try {
                StackTrace st = new StackTrace();
                TraceStartNoTry(st, data);
            } catch (Exception) {
            }
        }
        void TraceStartNoTry(StackTrace st, object data)
        {
            string str = st.GetFrame(1).GetMethod().Name + " - " + data;
            _debugLogger.Debug(str);
        }

        public void TraceStop()
        {
            try {
                StackTrace st = new StackTrace();
                // With no data the entry reads "Caller - (stop)", marking the end at the same
                // Debug level used by TraceStart.
                TraceStopNoTry(st, "(stop)");
            } catch (Exception) {
            }
        }
        public void TraceStop(object data)
        {
            try {
                StackTrace st = new StackTrace();
                TraceStopNoTry(st, data);
            } catch (Exception) {                
            }
        }
        void TraceStopNoTry(StackTrace st, object data)
        {
            string str = st.GetFrame(1).GetMethod().Name + " - " + data;
            _debugLogger.Debug(str);
        }

        
        /// <summary>
        /// Returns what the ring buffer currently holds, i.e. recent ErrorEvents entries at Debug
        /// and above, formatted with the shared layout.
        /// </summary>
        public string SlurpDebug()
        {
            try {
                return _memoryTarget.BufferedText;
            } catch (Exception e) {
                // A failure is logged as a warning through the same logger and an empty string is
                // returned in its place.
                Instance.TraceWarning(e);
            }
            return string.Empty;
        }
        
    }
}
