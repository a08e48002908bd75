using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.Utility
{
    /// <summary>
    /// Finds, stops and locates the softphone process by the name FensatixSoftphone, without
    /// ".exe".
    /// </summary>
    public class ProcessUtil
    {
        public static readonly string SOFTPHONE_DIR_NAME = "softphone";
        public static readonly string SOFTPHONE_PROCESS_NAME = "FensatixSoftphone";

        /// <summary>
        /// Determine if a softphone process is currently running.
        /// </summary>
        public static bool IsSoftphoneAlive()
        {
            return GetSoftphoneProcess() != null;
        }

        /// <summary>
        /// Get the softphone process or null if there are no processes named 
        /// FensatixSoftphone.
        /// </summary>
        public static Process GetSoftphoneProcess()
        {
            return GetFirstRunningProcessByName(SOFTPHONE_PROCESS_NAME);
        }

        /// <summary>
        /// Close the softphone
        /// </summary>
        public static void KillSoftphone()
        {
            // Stops every matching process, not only the one GetSoftphoneProcess returns.
            Process[] processes = Process.GetProcessesByName(SOFTPHONE_PROCESS_NAME);
            for (int i = 0; i < processes.Length; i++)
            {
                KillProcess(processes[i]);
            }
        }

        /// <summary>
        /// Asks the main window to close and waits up to one second, then kills the process if it
        /// is still running. Exceptions are swallowed, so one failing process does not stop the
        /// loop over the rest.
        /// </summary>
        private static void KillProcess(Process proc)
        {
            if (proc == null)
            {
                return;
            }

            try
            {
                bool CloseMainWindowSuccess = proc.CloseMainWindow();
                bool WaitForExitSuccess = proc.WaitForExit(1000);
                if (!proc.HasExited)
                {
                    proc.Kill();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get the first process whose ProcessName matches the argument
        /// </summary>
        /// <returns>first running process or null</returns>
        public static Process GetFirstRunningProcessByName(string procName)
        {
            // If several processes match, which one comes first is not defined.
            Process[] processes = Process.GetProcessesByName(procName);
            if (processes.Length > 0)
            {
                return processes[0];
            }
            return null;
        }

        /// <summary>
        /// Return the complete path and filename for the softphone program
        /// </summary>
        /// <returns>fully qualified path</returns>
        public static string GetSoftphoneExecutable()
        {
            string path = GetSoftphoneWorkingDirectory();
            // Example: with no configured directory and the assembly in C:\App, this yields
            // C:\App\softphone\FensatixSoftphone.exe.
            if (String.IsNullOrEmpty(Configuration.Instance.getSoftphoneDir()))
                path = Path.Combine(GetInstallerDirectoryPath(), SOFTPHONE_DIR_NAME);
            string exe = SOFTPHONE_PROCESS_NAME;
            path = Path.Combine(path, exe + ".exe");
            return path;
        }

        public static string GetInstallerDirectoryPath()
        {
            // This is the folder of the assembly that called this method, which is not necessarily
            // the running executable.
            return Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
        }

        public static string GetSoftphoneWorkingDirectory()
        {
            string path = Configuration.Instance.getSoftphoneDir();
            
            // A configured directory wins. A null or empty value falls back to the softphone
            // folder beside the assembly.
            if (String.IsNullOrEmpty(path))
                path = Path.Combine(GetInstallerDirectoryPath(), SOFTPHONE_DIR_NAME);
            
            return path;
        }
    }
}
