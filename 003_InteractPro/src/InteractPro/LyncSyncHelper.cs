using System;
using System.Diagnostics;
using Microsoft.Win32;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Logic.Sync {
    /// <summary>
    /// Tells the Sync installer whether Lync (Skype for Business) is on this PC and whether Sync
    /// still has to be installed or upgraded for it.
    /// </summary>
    public static class LyncSyncHelper {

        private const string lyncProcessName = "lync";
        private static readonly string[] lyncRegistryKeys = {
            @"Software\Microsoft\Office\16.0\Lync",
            @"Software\Microsoft\Office\15.0\Lync",
            @"Software\Microsoft\Communicator"
        };

        /// <summary>True when Sync is not installed, or an upgrade of it waits.</summary>
        public static bool SyncInstallRequired {
            get { return !SyncManager.IsInstalled || SyncManager.NeedsUpgrade; }
        }

        /// <summary>True when the Lync client runs or is installed for this user.</summary>
        public static bool IsLyncDetected {
            get { return IsLyncRunning() || IsLyncInstalled(); }
        }

        /// <summary>True when only Office Communicator is installed: its key without a Lync one.</summary>
        public static bool IsCommunicatorOnly {
            get {
                for (int i = 0; i < lyncRegistryKeys.Length - 1; i++) {
                    if (HasUserKey(lyncRegistryKeys[i])) {
                        return false;
                    }
                }
                return HasUserKey(lyncRegistryKeys[lyncRegistryKeys.Length - 1]);
            }
        }

        /// <summary>Reads the Sync installation state again (after an install).</summary>
        public static void RefreshSyncStatus() {
            SyncManager.RefreshInstallState();
        }

        private static bool IsLyncRunning() {
            try {
                return Process.GetProcessesByName(lyncProcessName).Length > 0;
            }
            catch (Exception e) {
                Trace.Instance.TraceError(e);
                return false;
            }
        }

        private static bool IsLyncInstalled() {
            foreach (string keyName in lyncRegistryKeys) {
                if (HasUserKey(keyName)) {
                    return true;
                }
            }
            return false;
        }

        private static bool HasUserKey(string keyName) {
            try {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName)) {
                    return key != null;
                }
            }
            catch (Exception e) {
                Trace.Instance.TraceError(e);
                return false;
            }
        }
    }
}
