/*
 * Holds one shared instance with three optional logging delegates. Callers use ?.Invoke, so any
 * level left unassigned is silently dropped.
 */
using System;

namespace OutlookAccess
{
    public class OutlookAccessLogger
    {
        private static readonly OutlookAccessLogger _instance = new OutlookAccessLogger();

        private OutlookAccessLogger()
        {
        }

        public static OutlookAccessLogger Instance
        {
            get { return _instance; }
        }

        public Action<string> Verbose { get; set; }

        public Action<string> Warn { get; set; }

        public Action<string> Info { get; set; }
    }
}
