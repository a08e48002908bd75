/*
 * Relaunches InteractStartup.exe from the parent folder, first waiting up to about two seconds for
 * any running copy in this session to exit and killing it otherwise. Main calls SetupFields first
 * because the shared static paths and _version feed every later step. Command-line switches decide
 * whether upgrade tasks run and which flags go into the shared RestartArgs set. The relaunch sits
 * in a finally block, so it happens even when a step throws. Failures are written to fixed log
 * files, and progress is written to a per-version upgrade log under the local application data
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace InteractRestart
{
    internal static class Program
    {
        /// <summary>
        /// In milliseconds. WaitForInteractStartupToExit polls every 100 ms, so this gives roughly
        /// 20 polls before the kill.
        /// </summary>
        private const int TimeToWaitForProgramExit = 2000;
        private const string NewInteractVersionArg = "/newVersion";
        private const string PerformUpgradeTasksArg = "/doUpgradeTasks";
        private const string ReloginArg = "/relogin";
        private const string RestartAfterUpgradeArg = "/restartAfterUpgrade";
        private const string SkipLoginFormArg = "/skipLogin";
        private const string ForceLoginFormArg = "/forceLogin";
        private const string ShowRestartSplashArg = "/noSplash";
        private const string DontRunUpgradeUtilityArg = "/noUpgradeUtility";

        private const string Interactstartup = "InteractStartup";
        private static readonly string InteractLogDir = Path.Combine("Fensatix", "Interact", "Logs");
        private const string UpgradeDoneFilename = "Upgrade.done";
        private const string RestartFailedLogFile = "RestartFailed.log";
        private const string UpgradeFailedLogFile = "UpgradeFailed.log";
        private const string UpgradeLogFile = "Upgrade_{0}.log";
        private const string FensatixInteract = "Fensatix Interact";
        private const string FensatixInteractLnk = "Fensatix Interact.lnk";

        private static readonly string InteractstartupExe = "InteractStartup.exe";
        private static readonly string SyncUpgradeExe = "InstallInteractSyncPortalUpgrade.exe";
        private static readonly string StartMenuShortcutPath = Path.Combine("Programs", "Fensatix", "Interact.lnk");

        private static readonly List<string> ReloginArguments = new List<string>
        {
            ShowRestartSplashArg,
            DontRunUpgradeUtilityArg,
            ForceLoginFormArg
        };

        private static readonly List<string> RestartAfterUpgradeArguments = new List<string>
        {
            SkipLoginFormArg,
            ShowRestartSplashArg
        };

        /// <summary>
        /// This is the same list instance as RestartAfterUpgradeArguments, so running upgrade tasks
        /// adds the same flags as /restartAfterUpgrade.
        /// </summary>
        private static readonly List<string> AfterUpgradeArguments = RestartAfterUpgradeArguments;

        /// <summary>
        /// Being a set, a flag contributed by several switches appears once. Its order in the
        /// joined string is whatever the set enumerates.
        /// </summary>
        private static readonly HashSet<string> RestartArgs = new HashSet<string>();

        private static string _curDir;
        private static string _parentDir;
        private static string _version;
        private static string _logPath;
        private static string UpgradeLogFileForVersion => string.Format(UpgradeLogFile, _version ?? "0.0.0.0");

        private static void Main(string[] args)
        {
            try
            {
                // This must run first, because the wait, the upgrade and the relaunch all use
                // _parentDir, _logPath and _version.
                SetupFields(args);

                // This runs before the upgrade tasks, so no InteractStartup process from this
                // session is still running when the parent executable is overwritten.
                WaitForInteractStartupToExit();

                if(HasArg(args, PerformUpgradeTasksArg)) DoUpgradeTasks();

                if(HasArg(args, ReloginArg)) RestartArgs.UnionWith(ReloginArguments);

                if(HasArg(args, RestartAfterUpgradeArg)) RestartArgs.UnionWith(RestartAfterUpgradeArguments);
            }
            catch(Exception ex)
            {
                // If SetupFields failed before _logPath was set, the write throws inside
                // AppendToLogFile, the exception is swallowed there, and nothing is logged.
                AppendToLogFile(ex.ToString(), RestartFailedLogFile);
            }
            finally
            {
                // The relaunch uses whatever flags were gathered before any failure. If _parentDir
                // is null, only the bare executable name is used.
                SpawnProcessNoWindow(InteractstartupExe, GetRestartArguments());
            }
        }

        private static void SetupFields(string[] args)
        {
            // The relaunched InteractStartup.exe lives in _parentDir, one level above the folder
            // holding this executable.
            _curDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty;
            _parentDir = Directory.GetParent(_curDir).FullName;
            // This is an empty string when /newVersion is absent or is the last argument. An empty
            // value turns off the per-version log and the DisplayVersion update.
            _version = GetArgValue(args, NewInteractVersionArg);
            _logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), InteractLogDir);
            Directory.CreateDirectory(_logPath);
        }

        /// <summary>
        /// The steps run in order, and the first exception skips the rest. For example, a shortcut
        /// failure leaves the registry, Sync and the done flag untouched. The restart flags are
        /// added first, so the relaunch still receives them.
        /// </summary>
        private static void DoUpgradeTasks()
        {
            try
            {
                RestartArgs.UnionWith(AfterUpgradeArguments);
                CopyNewInteractStartup();
                FindInteractShortcuts().ForEach(ReplaceShortcutIcon);
                SetProgramsAndFeaturesInfoInRegistry();
                UpgradeSyncIfNecessary();
                WriteDoneFlagFile();
            }
            catch(Exception ex)
            {
                AppendToLogFile(ex.ToString(), UpgradeFailedLogFile);
            }
        }

        /// <summary>
        /// The value is fetched lazily once, then cached for the lifetime of the process.
        /// </summary>
        private static uint? _currentSyncInstallRevision;
        private static uint CurrentSyncInstallRevision
        {
            get
            {
                if(_currentSyncInstallRevision.HasValue) return _currentSyncInstallRevision.Value;

                _currentSyncInstallRevision = IPCInterface.IPCHelper.GetSyncInstallRevision();
                AppendToLogFile($"Retrieved SyncInstallRevision from Registry: {_currentSyncInstallRevision.Value}");
                return _currentSyncInstallRevision.Value;
            }
        }

        private static uint? _currentSyncFeatureSetRevision;
        private static uint CurrentSyncFeatureSetRevision
        {
            get
            {
                // The logger is assigned on every read, before the cache check. In
                // UpgradeSyncIfNecessary this property is read last, so the earlier IPC calls run
                // before the logger is set.
                IPCInterface.IPCHelper.MessageLogger = AppendToLogFile;

                if(_currentSyncFeatureSetRevision.HasValue) return _currentSyncFeatureSetRevision.Value;

                _currentSyncFeatureSetRevision = IPCInterface.IPCHelper.GetLatestPortalUpdateSyncFeatureSetRevision();
                AppendToLogFile($"Retrieved SyncFeatureSetRevision from Registry: {_currentSyncFeatureSetRevision.Value}");
                return _currentSyncFeatureSetRevision.Value;
            }
        }

        private static string _currentChromeExtensionRelease;
        private static string CurrentChromeExtensionRelease
        {
            get
            {
                // A null or empty result is not cached, so each read queries again.
                if(!string.IsNullOrEmpty(_currentChromeExtensionRelease)) return _currentChromeExtensionRelease;

                _currentChromeExtensionRelease = IPCInterface.IPCHelper.GetChromeExtensionRelease();
                AppendToLogFile($"Retrieved ChromeExtensionRelease from Registry: {_currentChromeExtensionRelease}");
                return _currentChromeExtensionRelease;
            }
        }

        private static void UpgradeSyncIfNecessary()
        {
            const uint syncInstallRevisionForUpgrade = 316000;
            const uint syncFeatureSetRevisionForUpgrade = 404000;

            AppendToLogFile("Checking for Sync upgrade");

            // The || short-circuits, so the release is read only when the install revision is at
            // least 316000. For example, 315999 skips Sync. A revision of 316000 with "PRODUCTION"
            // and feature set 403999 upgrades, while feature set 404000 skips.
            if(CurrentSyncInstallRevision < syncInstallRevisionForUpgrade || CurrentChromeExtensionRelease != "PRODUCTION")
            {
                AppendToLogFile("Not upgrading Sync because a full install is required");
                return;
            }
            if(CurrentSyncFeatureSetRevision >= syncFeatureSetRevisionForUpgrade)
            {
                AppendToLogFile("Not upgrading Sync because current revision is already at latest");
                return;
            }
            AppendToLogFile($"Upgrading Sync to revision {syncFeatureSetRevisionForUpgrade}");

            // This path is absolute because _curDir comes from the assembly location. When
            // SpawnProcess combines it with _parentDir, Path.Combine keeps the rooted path, so the
            // tool runs from _curDir.
            var exePath = Path.Combine(_curDir, SyncUpgradeExe);

            // The result is only logged. It affects neither the done flag nor the restart.
            var syncUpgradeSucceeded = SpawnProcessAndWait(exePath);

            AppendToLogFile(syncUpgradeSucceeded ? "Upgrade succeeded" : "Upgrade failed");
        }

        private static bool HasArg(string[] args, string argName)
        {
            if (args == null) return false;
            // The match is exact and case-sensitive, and the flag may appear at any position.
            var i = Array.IndexOf(args, argName);
            return i != -1;
        }

        private static string GetArgValue(string[] args, string argName)
        {
            if (args == null) return string.Empty;
            var i = Array.IndexOf(args, argName);
            // For example, ["/newVersion","5.1"] gives "5.1". If the flag is last, the result is
            // empty. The next token is returned even if it is another flag.
            if (i == -1 || i == args.Length - 1) return string.Empty;
            return args[i + 1];
        }

        private static void WaitForInteractStartupToExit()
        {
            DateTime startTime = DateTime.UtcNow;
            while (IsInteractStartupRunning() && (DateTime.UtcNow - startTime).TotalMilliseconds < TimeToWaitForProgramExit)
                Thread.Sleep(100);

            // A final check after the timeout kills every matching process that is still running.
            if (IsInteractStartupRunning()) KillInteractStartup();
        }

        private static bool IsInteractStartupRunning()
        {
            return GetInteractStartupProcesses().Any();
        }

        private static List<Process> GetInteractStartupProcesses()
        {
            var curProcess = Process.GetCurrentProcess();
            var sessId = curProcess.SessionId;

            // Both sources are combined. Matching by name finds the process when it runs natively,
            // and the /proc check finds it under a runtime host.
            var processes = Process.GetProcessesByName(Interactstartup)
                .Concat(Process.GetProcesses().Where(IsInteractStartupUnderRuntime));

            // Only processes in this session are returned, so copies belonging to other logged-on
            // sessions are left alone.
            return processes
                .Where(process => process.SessionId == sessId)
                .ToList();
        }

        // Under Mono the program's process is named after the runtime; its command line names the program.
        private static bool IsInteractStartupUnderRuntime(Process process)
        {
            try
            {
                // Command-line entries are NUL-separated. Relative entries are resolved against
                // the process's working directory and must equal the parent-folder executable
                // path. Any failure, such as a missing /proc or a process that has exited, yields
                // false.
                var procDir = $"/proc/{process.Id}";
                var commandLine = File.ReadAllText(Path.Combine(procDir, "cmdline")).Split('\0');
                var workingDir = ReadLink(Path.Combine(procDir, "cwd"));
                return commandLine
                    .Any(arg => Path.GetFileName(arg) == InteractstartupExe && Path.GetFullPath(Path.Combine(workingDir, arg)) == ParentInteractStartupPath());
            }
            catch (Exception)
            {
                return false;
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        private static string ReadLink(string path)
        {
            var buffer = new byte[4096];
            // readlink writes no terminating NUL and returns a byte count or -1. Max turns -1 into
            // an empty string, and targets longer than 4096 bytes are cut off.
            var length = readlink(path, buffer, buffer.Length);
            return Encoding.UTF8.GetString(buffer, 0, Math.Max(length, 0));
        }

        private static void KillInteractStartup()
        {
            // A Kill that throws propagates to Main's catch, and the relaunch still happens.
            GetInteractStartupProcesses().ForEach(k => k.Kill());
        }

        private static void CopyNewInteractStartup()
        {
            // This overwrites the parent-folder InteractStartup.exe with the copy beside this
            // tool. It does nothing when there is no such copy.
            var curExePath = Path.Combine(_curDir, InteractstartupExe);
            if (File.Exists(curExePath))
            {
                var newExePath = ParentInteractStartupPath();
                AppendToLogFile("Copying " + curExePath +  " to " + newExePath);
                File.Copy(curExePath, newExePath, true);
            }
        }

        private static string ParentInteractStartupPath()
        {
            return Path.Combine(_parentDir, InteractstartupExe);
        }

        private static void WriteDoneFlagFile()
        {
            // The relative name resolves against this process's current directory. The content is
            // _version, which may be empty.
            File.WriteAllText(UpgradeDoneFilename, _version);
        }

        private static void AppendToLogFile(string message)
        {
            // Without a version, progress messages are dropped rather than written to a shared
            // file.
            if (string.IsNullOrEmpty(_version)) return;

            // The "s" format writes local time as yyyy-MM-ddTHH:mm:ss.
            var fullMessage = $"{DateTime.Now:s}  --  {message}" ;
            AppendToLogFile(fullMessage, UpgradeLogFileForVersion);
        }

        /// <summary>
        /// The file is opened per call and errors are ignored, so logging never interrupts the
        /// caller.
        /// </summary>
        private static void AppendToLogFile(string message, string filename)
        {
            try
            {
                using (var sw = File.AppendText(Path.Combine(_logPath, filename)))
                {
                    sw.WriteLine(message);
                }
            }
            catch (Exception) { }
        }

        private static bool SpawnProcessAndWait(string executable, string args = null)
        {
            var process = SpawnProcess(executable, args);
            AppendToLogFile($"Process started. Waiting for exit.");
            // int.MaxValue milliseconds is about 24.8 days. The result is true if the process
            // exited in time, and the exit code is not checked.
            var exitResult = process.WaitForExit(int.MaxValue);
            AppendToLogFile($"Process exited. Result: {exitResult}");
            return exitResult;
        }

        private static Process SpawnProcess(string executable, string args = null)
        {
            return SpawnProcess(executable, args, true);
        }

        private static void SpawnProcessNoWindow(string executable, string args = null)
        {
            SpawnProcess(executable, args, false);
        }

        private static Process SpawnProcess(string executable, string args, bool showWindow)
        {
            // A relative executable name resolves under _parentDir, which is also the working
            // directory.
            var process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = Path.Combine(_parentDir ?? string.Empty, executable),
                    Arguments = args ?? string.Empty,
                    WorkingDirectory = _parentDir,
                    UseShellExecute = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = !showWindow
                }
            };
            AppendToLogFile($@"Starting {executable} {args ?? string.Empty}");
            process.Start();
            
            return process;
        }

        private static string GetRestartArguments()
        {
            // For example, {"/skipLogin","/noSplash"} joins to "/skipLogin /noSplash". An empty
            // set gives an empty argument string.
            return string.Join(" ", RestartArgs);
        }

        private static List<string> FindInteractShortcuts()
        {
            // Only two fixed per-user locations are checked: the Start Menu shortcut and the
            // desktop shortcut.
            var startMenuPath = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
            var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            var pathsToCheck = new List<string>();

            pathsToCheck = AddToListIfExists(Path.Combine(startMenuPath, StartMenuShortcutPath), pathsToCheck);
            pathsToCheck = AddToListIfExists(Path.Combine(desktopPath, FensatixInteractLnk), pathsToCheck);

            return pathsToCheck;
        }

        private static List<string> AddToListIfExists(string path, List<string> list)
        {
            if (File.Exists(path))
                list.Add(path);

            return list;
        }

        private static void ReplaceShortcutIcon(string shortcutPath)
        {
            var iconLocation = NewIconLocation();
            AppendToLogFile("Updating icon for " + shortcutPath + " to " + iconLocation);

            // The COM object is used late-bound through dynamic. CreateShortcut opens the existing
            // .lnk, and Save writes the new icon back.
            Type shellType = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
            dynamic shell = Activator.CreateInstance(shellType);
            dynamic shortcut = shell.CreateShortcut(shortcutPath);

            shortcut.IconLocation = iconLocation;
            shortcut.Save();
        }

        private static string NewIconLocation()
        {
            // ",0" selects the first icon resource inside the parent-folder executable.
            return ParentInteractStartupPath() + ",0";
        }

        private static void SetProgramsAndFeaturesInfoInRegistry()
        {
            const string PROGRAMS_AND_FEATURES_REGISTRY_KEY_PATH = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

            AppendToLogFile("Updating version number for Interact in the Programs and Features Control Panel");

            // Only per-user uninstall entries under HKEY_CURRENT_USER are updated. If the key is
            // missing, nothing is changed.
            using(var uninstallKey = Registry.CurrentUser.OpenSubKey(PROGRAMS_AND_FEATURES_REGISTRY_KEY_PATH))
            {
                if(uninstallKey == null) return;

                // The case-insensitive name prefix narrows the candidates, and the exact
                // DisplayName check below picks the entries to change.
                var interactVersionSubKeyNames = uninstallKey.GetSubKeyNames()
                    .Where(k => k.StartsWith("Interact", StringComparison.OrdinalIgnoreCase));


                foreach(var subKeyName in interactVersionSubKeyNames)
                {
                    // Each subkey is opened writable. The ?. calls cover a subkey that disappeared
                    // between listing and opening.
                    using(var subKey = uninstallKey.OpenSubKey(subKeyName, true))
                    {
                        if(DisplayNameForUninstallEntry(subKey) != FensatixInteract) continue;

                        subKey?.SetValue("DisplayIcon", NewIconLocation());
                        if (!string.IsNullOrEmpty(_version)) subKey?.SetValue("DisplayVersion", _version);
                    }
                }
            }
        }

        private static string DisplayNameForUninstallEntry(RegistryKey subKey)
        {
            // Returns the trimmed name, or null when DisplayName is missing or is not a string.
            return (subKey?.GetValue("DisplayName") as string)?.Trim();
        }
    }
}
