/*
 * Runs the softphone installer from a folder beside the calling assembly on a thread-pool thread,
 * keeping an in-progress form open on the parent form's UI thread and showing error dialogs when
 * the directory or the executable cannot be found. When UAC is enabled or this process is already
 * elevated, the installer starts with the runas verb. In that case the code does not wait on the
 * process object: it first polls this process's windows for one titled "User Account Control",
 * then polls for the installer process by name. Otherwise it blocks on WaitForExit. The flag
 * mEnsuredListeningForLogonScreenIsClosed is shared by the outer class and the nested
 * WindowEnumerator and is reset before each elevated wait. The file also defines a data contract
 * carrying dial, contact, options-tab and source strings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Validation;
using Fensatix.Utility;

using ErrorCode = Fensatix.Interact.Data.ErrorCode;
using State = Fensatix.Interact.Validation.State;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Logic.Sync
{
    public static class SoftphoneInstaller
    {
        /// <summary>
        /// Set true by the timeout action handed to WindowEnumerator and read through
        /// AdministratorPermissionsRequestComplete; while it is true the polling loops in both
        /// classes stop. It is cleared before each elevated wait and again before the final wait
        /// loop.
        /// </summary>
        private static bool mEnsuredListeningForLogonScreenIsClosed;
        /// <summary>
        /// Combined with the assembly directory to give
        /// folder\InstallInteractSoftphone\InstallInteractSoftphone.exe.
        /// </summary>
        private const string InstallerPathRoot = "InstallInteractSoftphone";
        private const string InstallerExeName = "InstallInteractSoftphone.exe";

        /// <summary>
        /// Returns at once, and Install runs on a thread-pool thread, so all UI work is marshalled
        /// to parentForm. The callback runs only when Install returns without throwing, and it runs
        /// on that worker thread, not the UI thread. Any exception other than the two installer
        /// ones is only logged, with no dialog and no callback.
        /// </summary>
        public static void DoInstall(Form parentForm, Action callback = null)
        {
            WaitCallback dispatcher = delegate
            {
                try
                {
                    Install(parentForm);
                }
                catch(InstallerDirectoryMissingException)
                {
                    ShowInstallerNotFoundError(parentForm);
                    return;
                }
                catch(InstallerFileMissingException)
                {
                    ShowInstallerMissingError(parentForm);
                    return;
                }
                catch(Exception ex)
                {
                    Trace.Instance.Log(ex);
                    return;
                }
                ShowInstallSuccessful(parentForm);
                if (callback != null)
                {
                    callback();
                }
            };
            ThreadPool.QueueUserWorkItem(dispatcher, DateTime.Now.Ticks);
        }

        /// <summary>
        /// Shown when the assembly directory resolves to null; the message form is disposed once
        /// the dialog returns.
        /// </summary>
        private static void ShowInstallerNotFoundError(Form parentForm)
        {
            parentForm.InvokeIfRequired(delegate
            {
                using (MessageForm messageForm = MessageForm.CreateErrorMessageForm())
                    MessageForm.Show(
                        messageForm,
                        MessageForm.DisplayType.Ok,
                        Resources.Merge(string.Empty, State.Error, ErrorCode.InstallSoftphone_OpenIpcSessionFailed),
                        parentForm);
            });
        }

        /// <summary>
        /// Shown when the installer executable is not at the expected path.
        /// </summary>
        private static void ShowInstallerMissingError(Form parentForm)
        {
            parentForm.InvokeIfRequired(delegate
            {
                using (MessageForm messageForm = MessageForm.CreateErrorMessageForm())
                    MessageForm.Show(
                        messageForm,
                        MessageForm.DisplayType.Ok,
                        Resources.Merge(string.Empty, State.Error, ErrorCode.InstallSoftphone_InstallerNotFound),
                        parentForm);
            });            
        }

        /// <summary>
        /// Creates the in-progress form on the UI thread and returns it undisposed. Install passes
        /// it to ShowInstallFinished, which disposes it.
        /// </summary>
        private static Form ShowInstallActive(Form parentForm)
        {
            Form form = parentForm.InvokeIfRequired<Form>(() =>
            {
                MessageForm messageForm = MessageForm.CreateInformationMessageForm();
                MessageForm.Show(
                    messageForm,
                    parentForm,
                    MessageForm.DisplayType.Information,
                    Resources.Merge(string.Empty, State.Information, ErrorCode.Softphone_InstallInProgress));
                return messageForm;
            });

            return form;
        }

        /// <summary>
        /// The finally block disposes the progress form even when the path lookup or the process
        /// start throws. The exception then reaches the handlers in DoInstall after the form is
        /// already gone.
        /// </summary>
        private static void Install(Form parentForm)
        {
            Form parentFormWhenWeStarted = ShowInstallActive(parentForm);
            try
            {
                ExecuteSoftphoneInstaller();
            }
            finally
            {
                ShowInstallFinished(parentForm, parentFormWhenWeStarted);
            }
        }

        /// <summary>
        /// Disposal is marshalled to the UI thread because the form was created there.
        /// </summary>
        private static void ShowInstallFinished(Form parentForm, Form parentFormWhenWeStarted)
        {
            parentForm.InvokeIfRequired(() =>
                {
                    parentFormWhenWeStarted.Dispose();
                });
        }

        private static void ShowInstallSuccessful(Form parentForm)
        {
            parentForm.InvokeIfRequired(() =>
            {
            });
        }

        private static void ExecuteSoftphoneInstaller()
        {
            string installerPath = GetSoftphoneInstallerPath();

            ProcessStartInfo processStartInfo = new ProcessStartInfo
            {
                FileName = installerPath,
                Arguments = ""
            };

            // Elevation is requested when UAC is on and also when this process already runs
            // elevated. For example, with UAC off and the process not elevated this is false, so
            // the installer starts normally and WaitForExit blocks until it ends.
            bool forceRunAsAdministrator = VistaUtility.UacEnabled || VistaUtility.ProcessIsElevated;
            if (forceRunAsAdministrator)
            {
                processStartInfo.Verb = "runas";
            }

            Process installerProcess = new Process { StartInfo = processStartInfo };
            Trace.Instance.Log(
                "Starting Installer Process Object For Softphone Install.  UacEnabled is '"
                + (VistaUtility.UacEnabled ? "True" : "False")
                + "'.  IsElevated is '"
                + (VistaUtility.ProcessIsElevated ? "True" : "False")
                + "'  ForceRunAsAdministrator is '"
                + (forceRunAsAdministrator ? "True" : "False")
                + "'");

            installerProcess.Start();
            // The runas branch never calls WaitForExit; instead it polls by process name through
            // EnsureListeningForLogonScreenIsClosed.
            if (forceRunAsAdministrator)
            {
                Trace.Instance.Log(
                    "Pausing Execution Of Interact Until The SoftPhoneInstall Has Completed Or Someone Kills The Process on Bob's House.  Params: ");
                // Cleared so that a timeout left over from an earlier install cannot end this wait
                // early.
                mEnsuredListeningForLogonScreenIsClosed = false;
                EnsureListeningForLogonScreenIsClosed();
            }
            else
            {
                Trace.Instance.Log(
                    "This Process Has Not Requested Administrator Rights And So Will Continue To Hijack The Windows GUI Until The SoftPhoneInstall Has Ended");
                installerProcess.WaitForExit();
            }
            Trace.Instance.Log("InteractSpApi Install Began.  Resuming Execution of Interact");
        }

        private static string GetSoftphoneInstallerPath()
        {
            string directoryOfCurrentlyExecutingAssembly = GetDirectoryOfCurrentlyExecutingAssembly();
            // A null directory becomes InstallerDirectoryMissingException, which DoInstall turns
            // into the not-found dialog.
            if (directoryOfCurrentlyExecutingAssembly == null)
            {
                throw new InstallerDirectoryMissingException();
            }

            string installerPath = Path.Combine(directoryOfCurrentlyExecutingAssembly, InstallerPathRoot + @"\" + InstallerExeName);
            // Checked here so that a missing file is reported through its own dialog and never
            // reaches Process.Start.
            if (!File.Exists(installerPath))
            {
                throw new InstallerFileMissingException();
            }
            return installerPath;
        }

        private static string GetDirectoryOfCurrentlyExecutingAssembly()
        {
            // Uses the location of the assembly that called this method.
            return Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
        }

        private static void EnsureListeningForLogonScreenIsClosed()
        {
            // The action sets the shared flag, and WindowEnumerator runs it only when detection
            // times out.
            WindowEnumerator.WaitForWindowThenRun(() => mEnsuredListeningForLogonScreenIsClosed = true);
            Trace.Instance.Log("The 'user' has increased their rights to administrator.  Interact will stop blocking and wait for the install to complete.");
            Thread.Sleep(5000);
            // The flag is true only after a timeout. If no installer process exists at that point,
            // the wait ends here.
            if (mEnsuredListeningForLogonScreenIsClosed)
            {
                if (!SoftphoneInstallerIsRunning())
                {
                    return;
                }
                // Clearing the flag means the second condition of the loop below is always true,
                // so the loop just polls every 3 seconds until no InstallInteractSoftphone process
                // is found.
                mEnsuredListeningForLogonScreenIsClosed = false;
            }

            Trace.Instance.Log("Entering while loop to watch for the installer to end. Interact will stop blocking when that process has macheted its way to glorious victory.");
            while(SoftphoneInstallerIsRunning() && AdministratorPermissionsRequestComplete() == false)
            {
                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// Matches by process name without the extension, so any process with that name, not only
        /// the one started here, keeps the waits going. Each positive result is logged.
        /// </summary>
        private static bool SoftphoneInstallerIsRunning()
        {
            var isRunning = Process.GetProcessesByName("InstallInteractSoftphone").Length > 0;
            if(isRunning)
            {
                Trace.Instance.Log("Within While loop - the softphone installer is still running.");
            }
            return isRunning;
        }

        private static bool AdministratorPermissionsRequestComplete()
        {
            return mEnsuredListeningForLogonScreenIsClosed;
        }

        /// <summary>
        /// Exists only so DoInstall can choose the directory-missing dialog.
        /// </summary>
        private class InstallerDirectoryMissingException : Exception
        {
            public InstallerDirectoryMissingException()
                : base("Can't find my own exe directory??")
            {
            }
        }

        /// <summary>
        /// Exists only so DoInstall can choose the installer-missing dialog.
        /// </summary>
        private class InstallerFileMissingException : Exception
        {
            public InstallerFileMissingException()
                : base("Softphone installer file not found.")
            {
            }
        }

        /// <summary>
        /// Polls the top-level windows of this process's threads for one titled "User Account
        /// Control", first until such a window appears and then until it stops appearing.
        /// </summary>
        private static class WindowEnumerator
        {
            private const int TimeoutInSeconds = 25; // according to http://msdn.microsoft.com/en-us/library/windows/desktop/dn448215(v=vs.85).aspx UAC popups have a 30 sec timeout.
            /// <summary>
            /// Set by the enumeration callback; cleared before each detection run and before each
            /// rescan in EnsureWindowClosed.
            /// </summary>
            private static bool mLogonScreenWindowFound;

            [DllImport("user32.dll")]
            private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

            [DllImport("user32.dll")]
            private static extern int GetWindowTextLength(IntPtr hWnd);

            [DllImport("user32.dll")]
            private static extern bool EnumThreadWindows(uint threadId, EnumWindowsProc lpfn, IntPtr param);
            private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

            /// <summary>
            /// After a timeout, EnsureWindowClosed still runs, but its loop exits at once because
            /// the window flag is false and the shared flag is now true.
            /// </summary>
            public static void WaitForWindowThenRun(Action actionToRun)
            {
                DetectWindowCreation(actionToRun);
                EnsureWindowClosed();
            }

            /// <summary>
            /// Polls every 0x250 ms (592 ms). It stops when the window is found, when an installer
            /// process appears, or when the shared flag is already set.
            /// </summary>
            private static void DetectWindowCreation(Action actionToRun)
            {
                Trace.Instance.Log("Starting to loop for windows on behavior thread.");
                var detectionStartTime = DateTime.UtcNow;
                mLogonScreenWindowFound = false;

                while(mLogonScreenWindowFound == false && SoftphoneInstallerIsRunning() == false && AdministratorPermissionsRequestComplete() == false)
                {
                    // If our window hasn't been found after a while, this means it happened before we checked.. or that windows is malfunctioning horribly, or uac was disabled
                    // regardless, we are done here
                    if(SecondsSinceStart(detectionStartTime) > TimeoutInSeconds)
                    {
                        Trace.Instance.Log("Dangit, we ran out of time.");
                        actionToRun();
                        return;
                    }

                    IterateOverAllWindowsInThisProcess();
                    Thread.Sleep(0x250);
                }
            }

            /// <summary>
            /// Each pass clears the flag and rescans, so the loop lasts only while every scan still
            /// finds the window. It also ends as soon as an installer process is seen or the shared
            /// flag is set.
            /// </summary>
            private static void EnsureWindowClosed()
            {
                Trace.Instance.Log("We found the credential request window.  We'll stay here and behave as long as we need to");
                while(mLogonScreenWindowFound && SoftphoneInstallerIsRunning() == false && AdministratorPermissionsRequestComplete() == false)
                {
                    mLogonScreenWindowFound = false; // we keep checking "behind you" more or less but we want to "drop" the windows to flush out the buffer
                    IterateOverAllWindowsInThisProcess();
                    Thread.Sleep(0x250);
                }
            }

            private static int SecondsSinceStart(DateTime start)
            {
                // TimeSpan.Seconds is the whole-seconds component of the difference, from 0 to 59,
                // not the total elapsed seconds.
                return (DateTime.UtcNow - start).Seconds;
            }

            /// <summary>
            /// EnumThreadWindows visits the non-child windows of each thread; its return value is
            /// not used.
            /// </summary>
            private static void IterateOverAllWindowsInThisProcess()
            {
                var threads = Process.GetCurrentProcess().Threads;
                for (int i = 0; i < threads.Count; i++)
                {
                    var r = EnumThreadWindows((uint)threads[i].Id, IteratedWindowsCallback, IntPtr.Zero /*not used*/);
                }
            }

            /// <summary>
            /// Returning true lets enumeration continue over every window of the thread. The title
            /// match is an exact, case-sensitive string comparison.
            /// </summary>
            private static bool IteratedWindowsCallback(IntPtr hWnd, IntPtr lParam)
            {
                if (GetWindowText(hWnd) == "User Account Control")
                {
                    mLogonScreenWindowFound = true;
                }
                return true;
            }

            private static string GetWindowText(IntPtr hWnd)
            {
                // The buffer is sized to the title length plus one for the terminating null that
                // GetWindowText writes, so the full title fits.
                var title = new StringBuilder(GetWindowTextLength(hWnd) + 1);
                var ignored = GetWindowText(hWnd, title, title.Capacity);
                return title.ToString();
            }
        }
    }

    /// <summary>
    /// The DataMember names, not the property names, are the keys used when this type is
    /// serialized. All four values are strings and stay null unless set.
    /// </summary>
    [DataContract]
    internal class IPCDialerJson
    {
        private string mNumberToDial;
        private string mLyncContactUri;
        private string mOptionsScreenTabToShow;
        private string mSourceName;

        public IPCDialerJson() { }

        [DataMember(Name = "dialNumber")]
        internal string NumberToDial
        {
            get { return mNumberToDial; }
            set { mNumberToDial = value; }
        }

        [DataMember(Name = "contactId")]
        internal string LyncContactUri
        {
            get { return mLyncContactUri; }
            set { mLyncContactUri = value; }
        }

        [DataMember(Name = "showOptions")]
        internal string OptionsScreenTabToShow
        {
            get { return mOptionsScreenTabToShow; }
            set { mOptionsScreenTabToShow = value; }
        }

        [DataMember(Name = "sourceName")]
        internal string SourceName
        {
            get { return mSourceName; }
            set { mSourceName = value; }
        }
    }
}
