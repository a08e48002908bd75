using System;
using System.Management;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Logic.Sync {
    /// <summary>
    /// Asks Windows Management (WMI) whether the Interact Sync installer runs, for the Sync installer to wait on it.
    /// </summary>
    public static class ManagementTaskScheduleApi {

        private const string installerProcessQuery = "SELECT ProcessId FROM Win32_Process WHERE Name = 'InstallInteractSync.exe'";

        private static readonly object queryLock = new object();
        private static ManagementObjectSearcher installerSearcher;

        /// <summary>Makes (again) the query of the installer process, so the next check sees the current processes.</summary>
        public static void EnableAndRefreshTask() {
            lock (queryLock) {
                installerSearcher?.Dispose();
                installerSearcher = null;
                try {
                    installerSearcher = new ManagementObjectSearcher(new ObjectQuery(installerProcessQuery));
                }
                catch (Exception e) {
                    Trace.Instance.TraceWarning("ManagementTaskScheduleApi: WMI is not available: " + e.Message);
                }
            }
        }

        /// <summary>True when WMI lists a running installer process.</summary>
        public static bool IsTaskRunning() {
            lock (queryLock) {
                if (installerSearcher == null) {
                    return false;
                }
                try {
                    using (ManagementObjectCollection processes = installerSearcher.Get()) {
                        return processes.Count > 0;
                    }
                }
                catch (Exception e) {
                    Trace.Instance.TraceWarning("ManagementTaskScheduleApi: the installer process query failed: " + e.Message);
                    return false;
                }
            }
        }
    }
}
