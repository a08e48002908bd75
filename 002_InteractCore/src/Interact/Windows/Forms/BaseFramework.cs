/*
 * Part of the main branded form: it builds the form's components, runs its shutdown and exit
 * helpers, and defines small nested scope classes. Each scope class holds the form as `owner` plus
 * the values one action needs, so that action can be passed on as a parameterless callback or
 * event handler. Those callbacks toggle the about box and main window, report progress, show
 * status messages, close the form and move to a configuration tab. Together they let background
 * and timer code reach the form's state. `ErrorCodeException` carries an `ErrorCode` alongside the
 * exception message.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Fensatix.Analytics;
using Microsoft.WindowsAPICodePack.Taskbar;

using App;
using Fensatix.ApplicationCenter.Managers;
using Fensatix.Interact.Data;
using Fensatix.Interact.Licensing;
using Fensatix.Interact.Managers.UserCache;
using Fensatix.Interact.Networking;
using Fensatix.Interact.PopupManager;
using Fensatix.Interact.Server;
using Fensatix.Interact.Softphone;
using Fensatix.Interact.Support;
using Fensatix.Interact.Threading;
using Fensatix.Interact.UI.Managers.PresenceImageMgr;
using Fensatix.Interact.Updater;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Validation;
using Fensatix.Utility;

namespace Fensatix.Interact.UI {
    public partial class BaseFramework:BrandedForm, RpcContext {
        #region methods
        /// <summary>
        /// `AppUpdater` is set up between `BeginInit` and `EndInit`, so its detection mode and zero
        /// poll intervals take effect together, while layout stays suspended. The form starts at
        /// opacity 0 with no control box, so it stays invisible until code such as
        /// `MainWindowScope` sets `Opacity` to 1.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseFramework));
            appUpdater = new AppUpdater(components);
            ((ISupportInitialize)(appUpdater)).BeginInit();
            SuspendLayout();
            brandingPanel.BackColor = ThemeSupport.WindowBackground;
            appUpdater.DetectionMode = DetectionModes.WebXmlFile;
            appUpdater.Poller.InitialPollInterval = 0;
            appUpdater.Poller.PollInterval = 0;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(903, 572);
            ControlBox = false;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(120, 168);
            Name = "BaseFramework";
            Opacity = 0;
            ShowInTaskbar = true;
            Text = string.Empty;
            ((ISupportInitialize)(appUpdater)).EndInit();
            ResumeLayout(false);

        }
        /// <summary>
        /// A `Yes` result sets `ExitCode` to -1 before exiting. Exceptions from `Dispose(false)`
        /// are swallowed so that `DoExit` still runs.
        /// </summary>
        private void CloseAfterDialog(DialogResult exitResult) {
            if(exitResult == DialogResult.Yes) {
                ExitCode = -1;
            }
            try { Dispose(false);
            } catch { }
            BaseFramework.DoExit();
        }

        /// <summary>
        /// Returns whatever `ShowLoginDialog` returns when called with `true`.
        /// </summary>
        private bool RequestExit() {
            return ShowLoginDialog(true);
        }

        /// <summary>
        /// Takes the single state-object argument of a thread-pool or timer callback and ignores
        /// it.
        /// </summary>
        private void OnExitRequested(object state) {
            ExitInteract(true);
        }

        private void ShutdownOnce() {
            try {
                // The flag is set before `ShutdownApplication` runs, so any later call returns
                // here, even if the first shutdown threw. Errors are traced and never rethrown.
                if(AlreadyShutdown)
                    return;
                AlreadyShutdown = true;
                ShutdownApplication();
            } catch(Exception ex) {
                Fensatix.Utility.Trace.Instance.TraceError(ex);
            }
        }

        private void StartServices() {
            // A background thread does not keep the process alive once the foreground threads end.
            Thread.CurrentThread.IsBackground = true;
            if(isSoftphone()) {
                StartSoftphone(true, true, true);
            }
            // When the softphone applies, `reconnect` runs only after it has started.
            reconnect();
        }

        private void RefreshLiteWindow() {
            // A null `LiteWindow` casts to null, and the method then returns without refreshing.
            Control liteWin = (Control)LiteWindow;
            if(liteWin == null)
                return;
            liteWin.Refresh();
        }

        private void ShowStatusMessage() {
            ShowMessageForm(MessageForm.DisplayType.Information, new StatusState(State.Failed, ErrorCode.CONF_RPC_FAILURE));
        }

        private void OnProcessOutput(object sndr, DataReceivedEventArgs e) {
            // `e.Data` is null once the redirected stream closes; it is passed on unchanged.
            HandleWispMessage(e.Data);
        }
        #endregion

        #region analytics

        /// <summary>
        /// Reads `CollectionEnabled` from the settings each time `Enabled` is read, so changes to
        /// those settings show up at once.
        /// </summary>
        private class SupportCollectionCommunicator:AnalyticsEnablementCommunicator {
            private readonly SupportConfigurationElement settings;

            public SupportCollectionCommunicator(SupportConfigurationElement support) {
                this.settings = support;
            }

            public bool Enabled {
                get { return settings.CollectionEnabled; }
            }
        }
        #endregion analytics

        #region callbacks

        private sealed class CancelHandlerScope {
            public BaseFramework owner;
            public object sender;
            public EventArgs args;

            /// <summary>
            /// Cancels the form's background worker first, then forwards the captured sender and
            /// args to the server's cancel handler.
            /// </summary>
            internal void CancelRequest() {
                owner.BackgndWorker.CancelAsync();
                FensatixServerImpl.Instance.CancelHandler(sender, args);
            }
        }

        private sealed class AboutBoxContext {
            public bool showAboutBox2;
            public BaseFramework owner;

            /// <summary>
            /// `ShowDialog` blocks until the about box closes, and `AboutBox` is then reset to null
            /// so the next request can open a new one. A show request while a box is already open
            /// does nothing. A hide request hides the open box and clears the reference.
            /// </summary>
            internal void ToggleAboutBox() {
                if(showAboutBox2) {
                    if(owner.AboutBox == null) {
                        owner.AboutBox = owner.getAboutBox();
                        owner.AboutBox.LicensedTools = owner.getLicensedTools();
                        FeatureUsageTracker.Instance.LogFeatureUse(Strings.ReadString(152425));
                        // When the main form is hidden, the about box gets its own taskbar entry
                        // and is centred on the screen instead of on the form.
                        bool standalone = !owner.Visible || owner.IsHiddenByUser;
                        owner.AboutBox.ShowInTaskbar = standalone;
                        owner.AboutBox.StartPosition = standalone ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                        owner.AboutBox.ShowDialog(owner);
                        owner.AboutBox = null;
                    }
                } else if(owner.AboutBox != null) {
                    owner.AboutBox.Hide();
                    owner.AboutBox = null;
                }
            }
        }

        private sealed class MainWindowScope {
            public bool showWindow;
            public BaseFramework owner;

            internal void ToggleMainWindow() {
                if(showWindow) {
                    // A window the user hid is only minimized and put in the taskbar, not restored
                    // or activated.
                    if(owner.IsHiddenByUser) {
                        owner.WindowState = FormWindowState.Minimized;
                        owner.ShowInTaskbar = true;
                        return;
                    }
                    // Opacity must be raised because `InitializeComponent` starts the form fully
                    // transparent.
                    owner.Opacity = 1.0;
                    owner.Restore();
                    owner.Show();
                    owner.Activate();
                    return;
                }
                // The lite window and the about box are hidden before the form itself.
                owner.LiteWindow?.Hide(false);
                owner.showAboutBox(false);
                owner.Hide();
            }
        }

        /// <summary>
        /// Instance methods that match delegate signatures: a user filter that passes users whose
        /// `Extension` is null or empty, a file comparison by UTC creation time, and a timer
        /// callback.
        /// </summary>
        [Serializable]
        private sealed class CallbackCache {
            public static Func<User, bool> UserFilter;
            public static Comparison<FileInfo> FileAgeComparer;
            public static readonly CallbackCache Instance2 = new CallbackCache();

            internal bool HasNoExtension(User user) {
                return string.IsNullOrEmpty(user.Extension);
            }

            internal int CompareCreationTime(FileInfo first, FileInfo second) {
                // Sorts oldest first. A file created at 09:00 UTC compared with one created at
                // 10:00 UTC gives a negative result.
                return DateTime.Compare(first.CreationTimeUtc, second.CreationTimeUtc);
            }

            internal void StopSoftphoneIfRouteInvalid(object state) {
                // Stops the Windows softphone only when the server reports the SIP route as
                // invalid. The callback's state argument is ignored.
                if(!FensatixServerImpl.Instance.IsSipRouteValid()) {
                    BaseFramework.StopWindowsSoftphone();
                }
            }
        }

        private sealed class DoWorkClosure {
            public BaseFramework owner;
            public object sender;
            public DoWorkEventArgs args;

            internal void RunWorker() {
                owner.BackgroundWorkerDoWork(sender, args);
            }
        }

        private sealed class MessageScope {
            public BaseFramework owner;
            public int status;

            internal void ShowMessage() {
                // Shows the form only if it is hidden, then overwrites its message and title.
                if(!owner.MessageForm.Visible) {
                    owner.MessageForm.ShowWithoutInvoke(owner, MessageForm.DisplayType.Information, new StatusState());
                }
                // A count of exactly 1 gets an empty plural argument. Any other count, including
                // 0, gets a resource string. For example, a count of 3 formats as (3, that
                // resource).
                string plural = status != 1 ? Strings.ReadString(6273) : "";
                owner.MessageForm.Message = string.Format(Strings.ReadString(152442), status, plural);
                owner.MessageForm.Text = Strings.ReadString(152525);
            }
        }

        private sealed class RpcCompletionScope {
            public BaseFramework owner;
            public RunWorkerCompletedEventArgs args;

            internal void RunCompletion() {
                // Only `RpcFailedException` is caught here, traced as critical and shown as a
                // notification. Any other exception propagates.
                try {
                    owner.HandleWorkerResult(args);
                } catch(RpcFailedException) {
                    Fensatix.Utility.Trace.Instance.TraceCritical(Strings.ReadString(152552));
                    owner.ShowRpcFailureNotification();
                }
            }
        }

        private sealed class ErrorExitScope {
            public ErrorCodeException exception;
            public BaseFramework owner;

            internal void HandleException2() {
                owner.DispatchExceptionToUi(exception);
            }
        }

        private sealed class ErrorExitDialogScope {
            public BaseFramework owner;
            public ErrorCodeException exception;

            /// <summary>
            /// Shows the error code as a failed state, then calls `ExitInteract(true)`.
            /// </summary>
            internal void ShowExitError() {
                owner.ShowMessageForm(MessageForm.DisplayType.Error, new StatusState(State.Failed, exception.ErrorCode));
                owner.ExitInteract(true);
            }
        }

        private sealed class MessageDialogScope {
            public MessageForm.DisplayType displayType;
            public StatusState status;
            public BaseFramework owner;

            internal DialogResult ShowDialog2() {
                // The `using` block disposes the form once the dialog closes. The owner is brought
                // to front and focused before the result is returned.
                using(MessageForm form = new MessageForm()) {
                    DialogResult result = form.ShowDialog(displayType, status, null);
                    owner.BringToFront();
                    owner.Focus();
                    return result;
                }
            }
        }

        private sealed class UpdateVersionScope {
            public Version version;
            public BaseFramework owner;

            internal void ShowUpdateAvailable() {
                // A null captured version falls back to the newest version the validator reports.
                Version newest = version ?? owner.Validator.NewestVersionAvail;
                StateDetails details = new StateDetails(StatusDetailType.UpdateAvailable, newest);
                StatusState state = new StatusState(State.Warning, details);
                owner.ShowMessageForm(MessageForm.DisplayType.Information, state);
            }
        }

        private sealed class LicenseScope {
            public ServerLicense license;

            /// <summary>
            /// Used as a predicate, matching any license equal to the captured one.
            /// </summary>
            internal bool MatchesLicense(ServerLicense other) {
                return other.Equals(license);
            }
        }

        private sealed class WindowScope {
            public BaseFramework owner;
            public bool enableFlag;
        }

        private sealed class TaskbarProgressScope {
            public bool isActive;

            /// <summary>
            /// Active shows a full bar in the normal state, 100 of 100. Inactive resets the value
            /// to 0 and removes the progress display. Both use `BaseFramework.Instance` rather than
            /// an owner field.
            /// </summary>
            internal void UpdateTaskbarProgress() {
                try {
                    if(isActive) {
                        TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal, BaseFramework.Instance.Handle);
                        TaskbarManager.Instance.SetProgressValue(100, 100, BaseFramework.Instance.Handle);
                    } else {
                        TaskbarManager.Instance.SetProgressValue(0, 100, BaseFramework.Instance.Handle);
                        TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress, BaseFramework.Instance.Handle);
                    }
                } catch(PlatformNotSupportedException) {
                    Fensatix.Utility.Trace.Instance.TraceWarning(Strings.ReadString(152621));
                }
            }
        }

        private sealed class ProgressScope {
            public ProgressChangedEventArgs args;
            public BaseFramework owner;

            internal void ReportProgress() {
                // Progress reports whose `UserState` is null or not a `ProgressIndicator` are
                // ignored.
                ProgressIndicator indicator = args.UserState as ProgressIndicator;
                if(indicator != null) {
                    owner.ShowProgress(indicator);
                }
            }
        }

        private sealed class CloseScope {
            public bool closeWindow;
            public BaseFramework owner;

            internal void CloseAndDisposeIcon() {
                // The tray icon is disposed whether or not the window is closed. An exception from
                // `Close` skips that disposal and is traced.
                try {
                    if(closeWindow) {
                        owner.Close();
                    }
                    owner.systemIcon?.Dispose();
                } catch(Exception ex) {
                    Fensatix.Utility.Trace.Instance.TraceError(ex);
                }
            }
        }

        private sealed class TimerScope {
            public System.Timers.Timer exitTimer;

            internal void OnExitTimerElapsed(object sender, ElapsedEventArgs e) {
                // The timer is disposed inside its own `Elapsed` handler, and the process exit
                // follows.
                exitTimer.Dispose();
                BaseFramework.DoExit();
            }
        }

        private sealed class ConfigNavigationScope {
            public BaseFramework owner;
            public string tabName;

            internal void ShowConfigTab() {
                // With no config form yet, a 500 ms UI timer is created once and started. Its
                // ticks retry this method until the form exists.
                if(owner.ConfigForm == null) {
                    if(owner.messageTimer == null) {
                        owner.messageTimer = new System.Windows.Forms.Timer() { Interval = 500 };
                        owner.messageTimer.Tick += new EventHandler(OnConfigTimerTick);
                    }
                    owner.messageTimer.Start();
                    return;
                }
                // After the config form exists, the retry timer is stopped and disposed.
                if(owner.messageTimer != null) {
                    owner.messageTimer.Stop();
                    owner.messageTimer.Dispose();
                }
                owner.Restore();
                owner.ConfigForm.NavigateToTabFor(tabName);
                // A config form that is already visible is only brought forward; otherwise it is
                // shown through `ShowConfigForm`.
                if(owner.ConfigForm.Visible) {
                    owner.ConfigForm.BringToFront();
                    owner.ConfigForm.Activate();
                    return;
                }
                owner.ShowConfigForm();
            }

            internal void OnConfigTimerTick(object sender, EventArgs e) {
                // Each tick runs `ShowConfigTab` again through `ThreadPoolWrapper.DoAction`,
                // labelled with a resource string.
                ThreadPoolWrapper.DoAction(new Action(ShowConfigTab), Strings.ReadString(152726));
            }
        }
        #endregion
    }

    /// <summary>
    /// Exception class that wraps Fensatix Error Code
    /// </summary>
    public class ErrorCodeException:Exception {
        /// <summary>
        /// The error code is stored separately from the message, and `ErrorExitDialogScope` reads
        /// it to build the failed status shown to the user.
        /// </summary>
        public ErrorCodeException(ErrorCode error, string message) : base(message) { ErrorCode = error; }

        private ErrorCode errorCode;
        public ErrorCode ErrorCode {
            get { return errorCode; }
            set { errorCode = value; }
        }
    }
}
