using System;
using System.Collections.Generic;
using Fensatix.Utility;

namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// The log of what the presence synchronization did and why (newest last, at most
    /// <see cref="MaxLines"/> lines); the Sync settings tab shows it.
    /// </summary>
    public sealed class PresenceSyncLog
    {
        public const int MaxLines = 200;

        private static readonly PresenceSyncLog instance = new PresenceSyncLog();
        private readonly object syncRoot = new object();
        private readonly LinkedList<string> lines = new LinkedList<string>();

        private PresenceSyncLog()
        {
        }

        public static PresenceSyncLog Instance => instance;

        /// <summary>Raised after a line is added.</summary>
        public event EventHandler Updated;

        /// <summary>A copy of the log lines, oldest first.</summary>
        public List<string> Lines
        {
            get
            {
                lock (syncRoot)
                {
                    return new List<string>(lines);
                }
            }
        }

        public void FensatixPresenceReceived(object presence) => Add("Presence received from the phone system: " + presence);
        public void FensatixDndReceived(object dnd) => Add("Do not disturb received from the phone system: " + dnd);
        public void IgnoredWhilePcLocked() => Add("Ignored while the PC is locked.");
        public void PresenceNotSetWhilePcLocked() => Add("Presence not set while the PC is locked.");
        public void DndNotSetWhilePcLocked() => Add("Do not disturb not set while the PC is locked.");
        public void PcLockSyncDisabled() => Add("Synchronization of the PC lock is disabled.");
        public void PresenceSyncDisabled() => Add("Presence synchronization is disabled.");
        public void DndSyncDisabled() => Add("Do not disturb synchronization is disabled.");
        public void DndSyncDisabledForAppointment() => Add("Do not disturb synchronization is disabled for this appointment.");
        public void LyncCallSyncDisabled() => Add("Synchronization of Lync calls is disabled.");
        public void NoPresenceToSet() => Add("No presence to set.");
        public void PresenceAlreadySet(object presence) => Add("Presence already set: " + presence);
        public void DndAlreadySet(object dnd) => Add("Do not disturb already set: " + dnd);
        public void SettingPresence(object presence) => Add("Setting presence: " + presence);
        public void SettingDnd(object dnd) => Add("Setting do not disturb: " + dnd);
        public void AwayWhileInDnd() => Add("Away while in do not disturb: presence left unchanged.");
        public void InACallWhileInDnd() => Add("In a call while in do not disturb: presence left unchanged.");
        public void UserOverrideActive(object presence) => Add("The user chose a presence (" + presence + "); synchronization waits.");

        private void Add(string text)
        {
            string line = DateTime.Now.ToString("T") + "  " + text;
            lock (syncRoot)
            {
                lines.AddLast(line);
                while (lines.Count > MaxLines)
                {
                    lines.RemoveFirst();
                }
            }

            Trace.Instance.WriteLine("PresenceSync: " + text);
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
