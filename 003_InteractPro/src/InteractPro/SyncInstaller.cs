/*
 * Takes the user from an install prompt to a silent run of the sync installer executable that sits
 * beside this assembly, then refreshes sync status and the scheduled task. Prompts run on the UI
 * thread, and DoInstall moves the install onto a thread-pool thread, which shows a waiting form,
 * starts the installer with /quiet and sends every UI step back through InvokeIfRequired. When the
 * installer is launched with "runas", the code does not wait for the process to exit. It polls for
 * an installer window, an installer process and the scheduled task instead. The static
 * rebootRequired flag is set during that polling on the pool thread and read later on the UI
 * thread to suppress the success dialog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Fensatix.Interact.Data;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Utility;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Logic.Sync {
    public static class SyncInstaller {

        /// <summary>
        /// Set to true only when the window watcher times out and no installer process is then
        /// found. RunInstaller clears it before each elevated wait.
        /// </summary>
        private static bool rebootRequired = false;

        /// <summary>
        /// This name builds the executable file name and also finds running installer processes, so
        /// the process name must match the file name without ".exe".
        /// </summary>
        private const string installerProcessName = "InstallInteractSync";
        private const string installerFileName = installerProcessName + ".exe";

        /// <summary>
        /// Polls in two phases. The first runs until a window with the installer title appears, an
        /// installer process runs or the task runs, and times out after about 26 seconds. If a
        /// window was seen, the second phase runs until that window is gone or the process or task
        /// appears.
        /// </summary>
        private static class InstallerWindowWatcher {

            [DllImport("user32.dll", EntryPoint = "EnumThreadWindows")]
            private static extern bool EnumThreadWindows(uint threadId, ThreadWindowCallback lpfn, IntPtr lParam);

            [DllImport("user32.dll", EntryPoint = "GetWindowTextLength")]
            private static extern int GetWindowTextLength(IntPtr hWnd);

            [DllImport("user32.dll", EntryPoint = "GetWindowText")]
            private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

            private delegate bool ThreadWindowCallback(IntPtr hWnd, IntPtr lParam);
            private const int timeout = 25;
            /// <summary>
            /// Set synchronously by EnumThreadCallback during each scan, and reset and read by the
            /// two wait loops.
            /// </summary>
            private static bool previousInstallerStartedDetected = false;


            /// <summary>
            /// The callback runs only when the first phase times out. The second phase is always
            /// called, but it loops only if the first phase ended by seeing the window.
            /// </summary>
            public static void WaitForWindowThenRun(Action onPreviousInstallerNotClosed) {
                WaitForPreviousInstallerNatural(onPreviousInstallerNotClosed);
                WaitForPreviousInstallerWindows();
            }
            private static void WaitForPreviousInstallerNatural(Action onPreviousInstallerNotClosed) {
                Trace.Instance.Trace("Win32Helper.WaitForPreviousInstallerNatural");
                var startTime = DateTime.UtcNow;
                previousInstallerStartedDetected = false;
                while (!previousInstallerStartedDetected && !IsSyncInstallerRunning() && !IsInstallerProcessRunningViaKernelWMI()) {
                    // Seconds is only the seconds component, so 25.9 s elapsed gives 25, which is
                    // not above 25. The first timeout happens once 26 s have passed.
                    if (GetSecondsElapsed(startTime) > timeout) {
                        Trace.Instance.Trace("Win32Helper.WaitForPreviousInstallerNatural timed out");
                        onPreviousInstallerNotClosed();
                        return;
                    }
                    FindPreviousInstallerWindows();
                    Thread.Sleep(100);
                }
            }
            private static void WaitForPreviousInstallerWindows() {
                Trace.Instance.Trace("Win32Helper.WaitForPreviousInstallerWindows");
                while (previousInstallerStartedDetected && !IsSyncInstallerRunning() && !IsInstallerProcessRunningViaKernelWMI()) {
                    // Clearing the flag before each scan keeps the loop going only while the
                    // latest scan still finds the window.
                    previousInstallerStartedDetected = false;
                    FindPreviousInstallerWindows();
                    Thread.Sleep(100);
                }
            }
            private static int GetSecondsElapsed(DateTime startTime) {
                return (DateTime.UtcNow - startTime).Seconds;
            }
            private static void FindPreviousInstallerWindows() {
                // Only the windows of this process's own threads are enumerated, so the title
                // match can find only windows this process owns.
                var threads = Process.GetCurrentProcess().Threads;
                for (int i = 0; i < threads.Count; i++) {
                    EnumThreadWindows((uint)threads[i].Id, new ThreadWindowCallback(EnumThreadCallback), IntPtr.Zero);
                }
            }
            private static bool EnumThreadCallback(IntPtr hWnd, IntPtr lParam) {
                // detect window with known title of installer.
                if (GetInnerText(hWnd) == "Fensatix UAS Windows Client Installer") {
                    previousInstallerStartedDetected = true;
                }
                // Returning true keeps the enumeration going through the rest of the thread's
                // windows. This callback only ever sets the flag to true.
                return true;
            }

            // gets inner text of window handle
            private static string GetInnerText(IntPtr hWnd) {
                // Allocate correct string length first
                var value = new StringBuilder(GetWindowTextLength(hWnd) + 1);
                // The capacity is the length plus one because nMaxCount counts the terminating
                // null.
                int ret = GetWindowText(hWnd, value, value.Capacity);
                return value.ToString();
            }
        }

        /// <summary>
        /// Shows the prompt on the UI thread, and only when a sync install is required and
        /// IsLyncSync is already set.
        /// </summary>
        public static void CheckForSyncInstall(ProConfigurationExpert configExpert, Form parentForm) {
            parentForm.InvokeIfRequired(() => {
                if (!LyncSyncHelper.SyncInstallRequired)
                {
                    return;
                }
                if (!configExpert.IsLyncSync)
                {
                    return;
                }
                PromptToInstall(configExpert, parentForm, null);
            });
        }

        /// <summary>
        /// The callback runs at once whenever no install is started. When an install is started,
        /// DoInstall runs the callback only after it succeeds.
        /// </summary>
        public static void PromptToInstall(ProConfigurationExpert configExpert, Form parentForm, Action callback = null) {
            if (LyncSyncHelper.IsLyncDetected) {
                if (DialogResult.OK == LyncDetectedForm.PromptForInstall(LyncDetectedForm.ResponsePromptType.NORMAL, parentForm)) {
                    configExpert.SetIsLyncSync(true);
                    DoInstall(parentForm, callback);
                } else if(callback != null) {
                    callback();
                }
            } else {
                var response = InstallSyncForm.PromptForInstall(
                    (configExpert.IsLyncSync ? InstallSyncForm.InstallPromptType.CONNECT_TO_LYNC : InstallSyncForm.InstallPromptType.NORMAL),
                    parentForm);
                // Any response other than LYNC clears IsLyncSync, including SYNC.
                configExpert.SetIsLyncSync(response == InstallSyncForm.InstallResponse.LYNC);

                // A LYNC response only records the choice and starts no install.
                if (response == InstallSyncForm.InstallResponse.SYNC) {
                    DoInstall(parentForm, callback);
                } else if(callback != null) {
                    callback();
                }
            }
        }

        /// <summary>
        /// DISABLE turns sync off and writes that to the registry. INSTALL_LYNC_SYNC installs with
        /// no callback, and any other response changes nothing.
        /// </summary>
        public static void PromptForInstallWhenLyncDetected(SyncConfigurationElement config, Form parentForm) {
            LyncDetectedForm.LyncDetectedResponse response = LyncDetectedForm.PromptForResponse(LyncDetectedForm.ResponsePromptType.STARTUP, parentForm);
            if (response == LyncDetectedForm.LyncDetectedResponse.DISABLE) {
                config.Enabled = false;
                config.WriteRegistryValues();
            }
            if (response == LyncDetectedForm.LyncDetectedResponse.INSTALL_LYNC_SYNC) {
                DoInstall(parentForm);
            }
        }

        public static void DoInstall(Form parentForm, Action callback = null) {
            // Running on a pool thread keeps the blocking waits in RunInstaller off the UI thread.
            // Any exception ends the work item before the success path, so the callback never runs
            // on failure.
            ThreadPool.QueueUserWorkItem((state) => {
                try {
                    Install(parentForm);
                }
                catch (InstallerDirectoryNotFoundException) {
                    // Thrown by GetInstallerPath when the assembly directory can't be found.
                    LogInstallerFileNotFoundError(parentForm);
                    return;
                }
                catch (InstallerExecutableMissingException) {
                    // Thrown when the installer file is missing from that directory, which is why
                    // this message uses the cannot-run display type.
                    LogInstallerFilePermissionError(parentForm);
                    return;
                }
                catch (Exception e) {
                    Trace.Instance.Trace(e);
                    return;
                }

                LogInstallerSuccess(parentForm);

                if (callback != null) {
                    // This runs on the pool thread, not the UI thread.
                    callback();
                }
            }, 15000);
        }

        private static void LogInstallerFileNotFoundError(Form parentForm) {
            parentForm.InvokeIfRequired(() => {
                using (var form = new MessageForm()) {
                    form.ShowDialog(MessageForm.DisplayType.SYNC_INSTALL_EXECUTABLE_NOT_FOUND, Validation.ILocalization.GetString(Validation.State.ERROR, Data.ErrorCode.SYNC_INSTALLER_FILE_NOT_FOUND), parentForm);
                }
            });
        }

        private static void LogInstallerFilePermissionError(Form parentForm) {
            parentForm.InvokeIfRequired(() => {
                using (var form = new MessageForm()) {
                    form.ShowDialog(MessageForm.DisplayType.SYNC_INSTALL_EXECUTABLE_CANT_RUN, Validation.ILocalization.GetString(Validation.State.ERROR, Data.ErrorCode.SYNC_INSTALLER_FILE_NOT_FOUND), parentForm);
                }
            });
        }

        private static void LogInstallerSuccess(Form parentForm) {
            parentForm.InvokeIfRequired(() => {
                // The task and status are refreshed before the checks. The success dialog is
                // skipped when the task is already running or a reboot was flagged.
                ManagementTaskScheduleApi.EnableAndRefreshTask();
                LyncSyncHelper.RefreshSyncStatus();
                if (ManagementTaskScheduleApi.IsTaskRunning()) {
                    return;
                }
                if (rebootRequired) {
                    return;
                }
                using (var form = new MessageForm()) {
                    form.ShowDialog(MessageForm.DisplayType.SYNC_INSTALL_SUCCESS, Validation.ILocalization.GetString(Validation.State.INFO, Data.ErrorCode.SYNC_INSTALL_SUCCESS), parentForm);
                }
            });
        }

        private static void Install(Form parentForm)
        {
            // The waiting form is created on the UI thread and handed back here, so the finally
            // block can dispose it on the UI thread too.
            Form waitForm = ShowInstallingForm(parentForm);
            ResourceManagerProvider.RMProvider.Frozen = true;
            try {
                ResourceManagerProvider.RMProvider.Suspended = true;
                RunInstaller();
            } finally {
                // The finally block clears Frozen and disposes the form even when RunInstaller
                // throws, and the exception still reaches the handlers in DoInstall.
                ResourceManagerProvider.RMProvider.Frozen = false;
                DisposeForm(parentForm, waitForm);
            }
        }

        private static void DisposeForm(Form parentForm, Form form) {
            parentForm.InvokeIfRequired(() => form.Dispose());
        }

        private static Form ShowInstallingForm(Form parentForm) {
            return parentForm.InvokeIfRequired<Form>(() => {
                var form = new MessageForm();
                form.Show(parentForm, MessageForm.DisplayType.LOG_MESSAGE, Validation.ILocalization.GetString(Validation.State.INFO, Data.ErrorCode.SYNC_INSTALL_IN_PROGRESS));
                return form;
            });
        }

        private static void RunInstaller()
        {
            // GetInstallerPath runs inside this initializer, so a missing directory or file throws
            // before any process starts.
            Process syncSetupProcess = new Process {
                StartInfo = {
                    FileName = GetInstallerPath(),
                    Arguments = "/quiet"
                }
            };

            // Elevation through "runas" is requested only when UAC is on and the user is not an
            // administrator.
            bool runAsAdmin = !InstallSyncForm.IsUacDisabled() && !InstallSyncForm.IsUserAdministrator();
            if (runAsAdmin) {
                syncSetupProcess.StartInfo.Verb = "runas";
            }

            Trace.Instance.Trace("Running Installer Process");
            bool started = syncSetupProcess.Start();
            if (runAsAdmin) {
                Trace.Instance.Trace("Waiting for Installer Restart");

                // Clearing the flag first stops a value left from an earlier install from carrying
                // over.
                rebootRequired = false;
                ContinueInstallation();
            } else {
                Trace.Instance.Trace("Waiting for Installer Exit");
                syncSetupProcess.WaitForExit();
            }

            Trace.Instance.Trace("Wait Complete");
        }

        private class InstallerDirectoryNotFoundException : Exception {
            public InstallerDirectoryNotFoundException() : base("Installer File not Found.") {}
        }
        private class InstallerExecutableMissingException : Exception {
            public InstallerExecutableMissingException() : base("Installer File can not run.") {}
        }
        
        private static string GetInstallerPath() {
            var path = GetCurrentDirectory();
            if (path == null) {
                throw new InstallerDirectoryNotFoundException();
            }
            // Existence is checked here so that a missing file raises this code's own exception
            // instead of a failure from Process.Start.
            if (!File.Exists(Path.Combine(path, installerFileName))) {
                throw new InstallerExecutableMissingException();
            }
            return Path.Combine(path, installerFileName);
        }

        private static string GetCurrentDirectory() {
            // Gives the folder of the calling assembly's file. A null result makes
            // GetInstallerPath throw InstallerDirectoryNotFoundException.
            return Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
        }

        private static void ContinueInstallation()
        {
            // The timeout action is the only code that sets rebootRequired to true.
            InstallerWindowWatcher.WaitForWindowThenRun(() => rebootRequired = true);

            Trace.Instance.Trace("ContinueInstallation Wait Complete");
            int sleepTime = 3000;
            Thread.Sleep(sleepTime);

            // After a timeout with no installer process running, this returns with the flag still
            // true, and the success dialog is then suppressed. If a process is running, the flag
            // is cleared and the method waits for that process.
            if (rebootRequired)
            { 
                if (!IsSyncInstallerRunning())
                {
                    return;
                }
                rebootRequired = false;
            }

            Trace.Instance.Trace("ContinueInstallation waiting for processes completion");
            // Checks every 3 s. For example, while an installer process is alive and the task is
            // idle, it keeps waiting. It stops once no process remains or the task reports
            // running.
            while (IsSyncInstallerRunning() && !IsInstallerProcessRunningViaKernelWMI())
            {
                Thread.Sleep(sleepTime);
            }
        }

        // Returns true if any Interact Sync Installer process is running
        private static bool IsSyncInstallerRunning()
        {
            // Process names are matched without the ".exe" extension.
            bool started = Process.GetProcessesByName(installerProcessName).Length > 0;
            if (started)
            {
                Trace.Instance.TraceDebug("ContinueInstallation Process FOUND");
            }
            return started;
        }

        private static bool IsInstallerProcessRunningViaKernelWMI() {
            // Every call enables and refreshes the task before asking whether it runs, including
            // each 100 ms poll in the watcher.
            ManagementTaskScheduleApi.EnableAndRefreshTask();
            return ManagementTaskScheduleApi.IsTaskRunning();
        }
    }
}
