/*
 * Launches InteractRestart.exe from the application folder named in the startup config, with a
 * command-line switch that selects upgrade, relogin, restart-after-upgrade or plain reboot. Each
 * Try method first checks that the executable exists. The upgrade path also needs the Upgrade.done
 * file in that folder to contain the expected version. Once the process has started, a Try method
 * returns true at once and does not wait for it. A false result means nothing was launched.
 */
using System;
using System.Diagnostics;
using System.IO;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Startup
{
    public static class InteractRestartExe
    {
        private const string NewVersion = @"/newVersion";
        private const string Upgrade = @"/doUpgradeTasks";
        private const string Relogin = @"/relogin";
        private const string RestartAfterUpgrade = @"/restartAfterUpgrade";
        private const string Append = " ";
        private const string ExeName = "InteractRestart.exe";
        private const string VersionFile = "Upgrade.done";

        /// <summary>
        /// This is set by every existence check, even one that fails, so after a false result it
        /// holds the path that was missing.
        /// </summary>
        public static string RecentExePath { get; private set; }

        public static bool TryUpgrade(string version)
        {
            // The three parts are joined with single-space separators, so version "5.1" gives
            // "/newVersion", then three spaces, then "5.1".
            string argumentss = string.Join(Append, NewVersion, Append, version);
            string restartFolder = GetRestartFolder();
            // The executable check runs first, so RecentExePath is updated even when the version
            // check fails afterwards.
            if (!IsExeValid(restartFolder))
            {
                // cannot restart the application after the upgrade
                return false;
            }

            if (!IsVersionFileGood(version, restartFolder))
            {
                // upgrade not as expected, or upgrade file not found
                return false;
            }

            JustRestart(argumentss, restartFolder);
            return true;
        }

        public static bool TryRelogin()
        {
            string argumentss = Relogin;
            string restartFolder = GetRestartFolder();
            if (!IsExeValid(restartFolder))
            {
                return false;
            }

            JustRestart(argumentss, restartFolder);
            return true;
        }

        public static bool TryReboot()
        {
            // An empty argument string starts the restarter with no mode switch.
            string argumentss = "";
            string restartFolder = GetRestartFolder();
            if (!IsExeValid(restartFolder))
            {
                return false;
            }

            JustRestart(argumentss, restartFolder);
            return true;
        }

        public static bool TryRestartAfterUpgrade()
        {
            string argumentss = RestartAfterUpgrade;
            string restartFolder = GetRestartFolder();
            if (!IsExeValid(restartFolder))
            {
                // cannot restart the application after the upgrade
                return false;
            }

            JustRestart(argumentss, restartFolder);
            return true;
        }

        private static string GetRestartFolder()
        {
            // The config is reloaded from its default path on every call, so later edits to the
            // app folder take effect.
            var appStartConfig = AppStartConfig.Load(AppStartConfig.GetDefaultPath());
            return appStartConfig.AppPath;
        }

        private static bool IsExeValid(string restartFolder)
        {
            var recentExePath = Path.Combine(restartFolder, ExeName);
            RecentExePath = recentExePath;
            Trace.Instance.TraceVerbose($"{nameof(InteractRestartExe)} is checking for: {recentExePath}");
            if (File.Exists(recentExePath))
            {
                return true;
            }
            else
            {
                Trace.Instance.TraceCritical($"Could not find {nameof(InteractRestartExe)}, cannot restart app");
                return false;
            }
        }

        private static bool IsVersionFileGood(string version, string restartFolder)
        {
            var fileWithVersion = Path.Combine(restartFolder, $"{VersionFile}");
            Trace.Instance.TraceVerbose($"IsVersionFileGood is checking for: {fileWithVersion}");
            return IsVersionFileSameAs(fileWithVersion, version) == true;
        }

        private static bool IsVersionFileSameAs(string fileVersion, string version)
        {
            try
            {
                if (!File.Exists(fileVersion))
                {
                    return false;
                }

                var readVersion = File.ReadAllText(fileVersion);
                // Only trailing null characters and spaces are removed. A file that ends with a
                // newline or has leading spaces will not match.
                var trimmedVersion = readVersion.TrimEnd(new char[] { '\0', ' ' });
                var isGood = trimmedVersion == version;
                return isGood;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void JustRestart(string args, string restartFolder)
        {
            var proc = new Process();
            // The same path is rebuilt here, and the process works inside the app folder so that
            // relative paths resolve there.
            proc.StartInfo.FileName = Path.Combine(restartFolder, ExeName);
            proc.StartInfo.Arguments = args;
            proc.StartInfo.WorkingDirectory = restartFolder;
            proc.StartInfo.UseShellExecute = true;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
        }
    }
}
