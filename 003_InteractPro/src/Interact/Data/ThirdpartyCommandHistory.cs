using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// What happened to a third-party command for a call.
    /// </summary>
    public enum CommandStatus
    {
        Run,
        RunAnswered
    }

    /// <summary>
    /// The execution history of the third-party commands, shared by every reader and writer
    /// of this process (newest entry first, at most <see cref="MaxEntries"/> entries).
    /// </summary>
    public class ThirdpartyCommandHistory
    {
        public const int MaxEntries = 50;

        private static readonly object SyncRoot = new object();
        private static readonly LinkedList<ThirdpartyCommandHistoryEntry> Entries = new LinkedList<ThirdpartyCommandHistoryEntry>();

        /// <summary>Records that a command is about to run for a call.</summary>
        public void AddRecord(CommandStatus status, string message)
        {
            string text = status == CommandStatus.RunAnswered ? "Running after the call was answered" : "Running";
            if (!string.IsNullOrEmpty(message))
            {
                text += ": " + message;
            }
            Add(new Entry(text, text, text, false));
        }

        /// <summary>Records a command that ran.</summary>
        public void AddRecord(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand config, string application, string arguments)
        {
            Add(new Entry(config?.CommandToExecute ?? string.Empty, Join(application, arguments), config?.CommandName ?? string.Empty, false));
        }

        /// <summary>Records a command that failed to run, with the reason.</summary>
        public void AddRecord(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand config, string application, string arguments, string errorMessage)
        {
            var entry = new Entry(config?.CommandToExecute ?? string.Empty, Join(application, arguments), config?.CommandName ?? string.Empty, true)
            {
                Error = errorMessage
            };
            Add(entry);
        }

        /// <summary>A copy of the history, newest first.</summary>
        public List<ThirdpartyCommandHistoryEntry> GetHistory()
        {
            lock (SyncRoot)
            {
                return new List<ThirdpartyCommandHistoryEntry>(Entries);
            }
        }

        private static void Add(ThirdpartyCommandHistoryEntry entry)
        {
            lock (SyncRoot)
            {
                Entries.AddFirst(entry);
                while (Entries.Count > MaxEntries)
                {
                    Entries.RemoveLast();
                }
            }
        }

        private static string Join(string application, string arguments)
        {
            return string.IsNullOrEmpty(arguments) ? application ?? string.Empty : application + " " + arguments;
        }

        private sealed class Entry : ThirdpartyCommandHistoryEntry
        {
            private readonly DateTime time = DateTime.Now;
            private readonly string name;

            public Entry(string raw, string actual, string name, bool failed)
            {
                Raw = raw;
                Actual = actual;
                this.name = name;
                Failed = failed;
            }

            public string Raw { get; }
            public bool Failed { get; }
            public string Actual { get; }
            public string Error { get; set; }
            public string Command => Actual;

            public string Display
            {
                get
                {
                    string text = time.ToString("T") + "  " + (string.IsNullOrEmpty(name) ? string.Empty : name + ": ") + Actual;
                    return Failed ? text + "  (failed: " + Error + ")" : text;
                }
            }

            public string FileLine => time.ToString("s") + "\t" + (Failed ? "FAILED" : "OK") + "\t" + Actual + (Failed ? "\t" + Error : string.Empty);
        }
    }
}
