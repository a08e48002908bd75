using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;
using Fensatix.Analytics;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.Startup;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Updater;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Validation;
using Fensatix.Utility;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Exit codes the application ends with; InteractRestart acts on them.
    /// </summary>
    public enum ExecCodes
    {
        NORMAL = 0,
        RELOGIN = 3,
        CHANGE_THEME = 4,
        SLEEP_MODE = 5,
        REBOOT = 100
    }

    /// <summary>
    /// Start-up, session and exit of the main window.
    /// </summary>
    public partial class BaseFramework
    {
        private const int ExitDelayMs = 500;
        private const int CrashReportsToRetain = 10;
        private const string UseFensatixAltSetting = "UseFensatixAlt";

        private static bool alreadyShutdownFlag;
        private bool closeByUserRequestFlag;

        #region Properties

        /// <summary>
        /// Login of the current session.
        /// </summary>
        public ServerLoginInfo LoginInfo
        {
            get { return loginInfoCache; }
        }

        /// <summary>
        /// BLF node ID of the handset this application is connected to (0 when none).
        /// </summary>
        protected uint DeviceId
        {
            get
            {
                BLFNode node = loggedOnHandset?.NodeID;
                return node?.ID?.ID ?? 0;
            }
        }

        protected static bool AlreadyShutdown
        {
            get { return alreadyShutdownFlag; }
            set { alreadyShutdownFlag = value; }
        }

        /// <summary>
        /// True when the user asked to close (cancelled the logon), as opposed to an error exit.
        /// </summary>
        protected bool CloseByUserRequest
        {
            get { return closeByUserRequestFlag; }
            set { closeByUserRequestFlag = value; }
        }

        /// <summary>
        /// True when started with /noUpgradeUtility: no restart through InteractRestart.
        /// </summary>
        protected static bool NoAutoUpdater
        {
            get { return !RunUpgradeUtility; }
        }

        protected static int SoftphoneCrashesToRetain
        {
            get { return CrashReportsToRetain; }
        }

        /// <summary>
        /// True when the code runs inside a unit test runner; input validation then does not block focus changes.
        /// </summary>
        public static bool IsRunningUnitTest
        {
            get
            {
                return AppDomain.CurrentDomain.GetAssemblies()
                    .Any(a => a.FullName.StartsWith("xunit", StringComparison.OrdinalIgnoreCase));
            }
        }

        #endregion

        #region Start-up

        /// <summary>
        /// Loads InteractConfig.xml (or its backup, or defaults).
        /// </summary>
        /// <returns>true if a configuration file was loaded</returns>
        protected bool LoadConfiguration()
        {
            bool loaded = config.Load(ConfigFileName);
            if (!loaded)
            {
                Trace.Instance.TraceError("The configuration could not be loaded; defaults are used.");
            }

            DontAskAgain = config.LastUsersDontAsk;
            Initialized = config.Initialized;
            return loaded;
        }

        /// <summary>
        /// Creates the notification area icon and its menu.
        /// </summary>
        private void InitializeCats()
        {
            if (components == null)
            {
                components = new Container();
            }

            if (systemIcon != null)
            {
                return;
            }

            trayIcon = new NotifyIcon(components);
            systemIcon = new CatsNotifyIcon(trayIcon);
            systemIcon.MenuClick += OnMenuItemClick;
            systemIcon.ShowApplication += OnRestoreRequested;
            systemIcon.SetNotify(CATSNotifyTypes.Startup, false);
        }

        /// <summary>
        /// Sets up the window's resources after the designer part.
        /// </summary>
        private void initializeResources()
        {
            InitializeCats();

            Icon = UIResource.Interact;
            Text = UIStrings.Application_Name;
            MinimumSize = FrameworkMinSize;
            Size = FrameworkSize;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Creates the validator that runs the logon phases and connects the services it reports to.
        /// </summary>
        private void InitializeServices()
        {
            Validator = new FrameworkValidator();
            Validator.AdvertisingChanged += (sender, url) => Advertising = url;
            Advertising = DefaultAdvertising;

            AnalyticsFactory.Enablement = new SupportCollectionCommunicator(ConfigExpert.SupportElement);
            NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
        }

        /// <summary>
        /// Gives the validator the updater that downloads new versions.
        /// </summary>
        private void InitializeUpdater()
        {
            if (appUpdater == null)
            {
                if (components == null)
                {
                    components = new Container();
                }
                appUpdater = new AppUpdater(components) { DetectionMode = DetectionModes.WebXmlFile };
            }

            Updater = appUpdater;
            if (Validator != null)
            {
                Validator.Updater = appUpdater;
                appUpdater.Poller.OnCheckForUpdate += Validator.CheckForUpdate;
            }
        }

        /// <summary>
        /// Applies the active theme to the DotNetBar controls.
        /// </summary>
        private void setThemeColorTable()
        {
            var renderer = GlobalManager.Renderer as Office2007Renderer;
            if (renderer == null)
            {
                renderer = new Office2007Renderer();
                GlobalManager.Renderer = renderer;
            }

            Framework.ColorTablePreparer.SetupColorTableEntries(renderer);
            BackColor = ThemeSupport.WindowBackground;
        }

        /// <summary>
        /// Creates the configuration expert; Pro overrides this to add its own settings.
        /// </summary>
        protected virtual ConfigurationExpert CreateConfigurationExpert()
        {
            return new ConfigurationExpert(new NullUserImageUpdater());
        }

        private void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            InvokeExtensions.InvokeIfRequired(this, new ProgressScope { args = e, owner = this }.ReportProgress);
        }

        /// <summary>
        /// Shows the phase the logon has reached.
        /// </summary>
        protected void ShowProgress(ProgressIndicator progress)
        {
            PhaseChanged?.Invoke(this, progress);
        }

        /// <summary>
        /// Shows the download of an update; when it is complete the installer is started and the application exits.
        /// </summary>
        private void ShowUpdateProgress(ProgressIndicator progress)
        {
            ShowProgress(progress);
            new TaskbarProgressScope { isActive = true }.UpdateTaskbarProgress();

            appUpdater.Downloader.DownloadCompleted -= OnUpdateDownloaded;
            appUpdater.Downloader.DownloadCompleted += OnUpdateDownloaded;
        }

        private void OnUpdateDownloaded(object sender, AsyncCompletedEventArgs e)
        {
            new TaskbarProgressScope { isActive = false }.UpdateTaskbarProgress();
            if (e.Cancelled || e.Error != null)
            {
                Trace.Instance.TraceWarning("Update download did not complete: " + (e.Error?.Message ?? "cancelled"));
                return;
            }

            try
            {
                Process.Start(appUpdater.Downloader.DownloadedFile);
                ExitInteract(true);
            }
            catch (Exception ex)
            {
                Trace.Instance.TraceError("Could not start the update installer", ex);
            }
        }

        /// <summary>
        /// The server accepted the logon and the licences: saves the login and connects the phone.
        /// </summary>
        private void HandleSuccess(ProgressIndicator progress)
        {
            config.Save(LoginInfo, DontAskAgain);

            ShowProgress(new ProgressIndicator(CurrentPhase.PhoneConnect));
            BackgndWorker.DoWork -= OnWorkerDoWork;
            BackgndWorker.DoWork += OnPhoneWorkerDoWork;
            BackgndWorker.RunWorkerAsync();
        }

        private void OnPhoneWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                new DoWorkClosure { owner = this, sender = sender, args = e }.RunWorker();
            }
            finally
            {
                BackgndWorker.DoWork -= OnPhoneWorkerDoWork;
                BackgndWorker.DoWork += OnWorkerDoWork;
            }
        }

        /// <summary>
        /// Connects the phone of the selected handset (runs on the background worker).
        /// </summary>
        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            FensatixServer server = FensatixServerImpl.Instance;

            loggedOnHandset = SelectHandset(server);
            if (loggedOnHandset == null)
            {
                e.Result = new ProgressIndicator(CurrentPhase.PhoneConnect) { Code = ErrorCode.NoPhone };
                return;
            }

            var connector = new PhoneConnector(server.Config.GetBytes(ServerConfigEnums.Proto), worker);
            Phone = connector.CreatePhone(loggedOnHandset, server, LoginInfo);

            if (worker != null && worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            Connected = Phone != null;
            if (!Connected)
            {
                e.Result = new ProgressIndicator(CurrentPhase.PhoneConnect)
                {
                    Code = connector.IsPhoneAlreadyInUse ? ErrorCode.PhoneInUse : ErrorCode.NoPhoneConnection
                };
            }
        }

        /// <summary>
        /// The handset of this session: the one saved in the configuration, the only one logged on,
        /// or the one the user picks.
        /// </summary>
        private LoggedOnHandset SelectHandset(FensatixServer server)
        {
            var handsets = (server.Config.GetObjects(ServerConfigEnums.LoggedOnUserHandsets) ?? new object[0])
                .OfType<LoggedOnHandset>().ToList();
            if (handsets.Count == 0)
            {
                return null;
            }

            LoggedOnHandset saved = handsets.FirstOrDefault(h => h.Description == config.Handset);
            if (saved != null || handsets.Count == 1)
            {
                return saved ?? handsets[0];
            }

            LoggedOnHandset chosen = InvokeExtensions.InvokeIfRequired(this, () =>
            {
                using (var form = new HandsetForm { Handsets = handsets, CurrentHandset = config.Handset })
                {
                    return form.ShowDialog(this) == DialogResult.OK ? form.SelectedHandset : null;
                }
            });

            if (chosen != null)
            {
                config.Handset = chosen.Description;
                config.Save();
            }
            return chosen;
        }

        /// <summary>
        /// Last step of the start-up: shows the window and the notification window and starts the phone services.
        /// </summary>
        /// <param name="pollForUpdates">true to keep checking the update URL the validator found</param>
        private void finishAppStartup(bool pollForUpdates)
        {
            _startupAnalytics = AnalyticsFactory.CreateStartupAnalytics();

            InvokeExtensions.InvokeIfRequired(this, () =>
            {
                LiteWindow = new LiteCallDisplayMgr(this, ConfigExpert.NotificationElement, PhoneType.Primary);
                if (Phone != null)
                {
                    Phone.NewCall += LiteWindow.NewCall;
                }
                systemIcon.SetNotify(CATSNotifyTypes.Lite, Phone != null);
                updateStateEnabled(newestVersion != null);

                OnPhoneConnected();

                bool hidden = config.WindowLayout != null && config.WindowLayout.HiddenByUser;
                new MainWindowScope { owner = this, showWindow = !hidden }.ToggleMainWindow();
            });

            if (pollForUpdates)
            {
                appUpdater.Poller.PollInterval = TwelveHours;
            }

            new Thread(StartServices) { Name = "StartServices" }.Start();
        }

        /// <summary>
        /// The phone of this logon is connected and the window is about to show: a derived window hands the phone to its parts.
        /// </summary>
        protected virtual void OnPhoneConnected()
        {
        }

        private bool isSoftphone()
        {
            return LoginInfo.UseSoftphone;
        }

        private bool GetUseFensatixAlt()
        {
            return SharedPrefs.Instance.GetBool(UseFensatixAltSetting, false);
        }

        /// <summary>
        /// Connects the phone again when its connection is gone (runs on the services thread).
        /// </summary>
        private void reconnect()
        {
            if (Phone != null && Connected)
            {
                return;
            }

            Connected = false;
            var args = new DoWorkEventArgs(null);
            BackgroundWorkerDoWork(new BackgroundWorker { WorkerSupportsCancellation = true }, args);

            var failure = args.Result as ProgressIndicator;
            if (failure != null)
            {
                Trace.Instance.TraceWarning("Reconnecting the phone failed: " + failure.Code);
            }
        }

        /// <summary>
        /// Enables the notification area's update item when a newer version is available.
        /// </summary>
        private void updateStateEnabled(bool updateAvailable)
        {
            if (systemIcon == null)
            {
                return;
            }
            InvokeExtensions.InvokeIfRequired(this, () => systemIcon.SetUpdateEnabled(updateAvailable));
        }

        /// <summary>
        /// Names of the tools this user has licences for, for the about box.
        /// </summary>
        protected string getLicensedTools()
        {
            var licenses = FensatixServerImpl.Instance.Licenses;
            if (licenses == null)
            {
                return string.Empty;
            }
            return string.Join(", ", licenses.Select(l => l.LicenseType.ToString()).Distinct());
        }

        /// <summary>
        /// The last message the server sent with the softphone is shown once after start-up.
        /// </summary>
        private void CheckShowCompanyStreamNotification()
        {
            Framework.WispMessage message = lastWispMessage;
            if (message == null || !message.Valid)
            {
                return;
            }

            lastWispMessage = null;
            ShowMessageForm(MessageForm.DisplayType.Information, new StatusState(State.Run) { SoftphoneMessage = message });
        }

        /// <summary>
        /// The tool has nothing to work with on this server; the next start asks for the logon again.
        /// </summary>
        private void HandleNoSuchTargetForTool()
        {
            config.Save(LoginInfo, false);
        }

        #endregion

        #region Window

        /// <summary>
        /// Shows the main window.
        /// </summary>
        public void Open()
        {
            IsHiddenByUser = false;
            new MainWindowScope { owner = this, showWindow = true }.ToggleMainWindow();
        }

        /// <summary>
        /// Brings a minimized window back to its last state.
        /// </summary>
        public void Restore()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = UnhiddenWindowState == FormWindowState.Minimized ? FormWindowState.Normal : UnhiddenWindowState;
            }
        }

        /// <summary>
        /// Shows the window the user hid to the notification area.
        /// </summary>
        public void RestoreHiddenApplication()
        {
            InvokeExtensions.InvokeIfRequired(this, () =>
            {
                IsHiddenByUser = false;
                ShowInTaskbar = true;
                Open();
            });
        }

        /// <summary>
        /// The user's close hides the window to the notification area; the program's own exit closes it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing || AlreadyShutdown)
            {
                base.OnFormClosing(e);
                return;
            }

            e.Cancel = true;
            UnhiddenWindowState = WindowState;
            IsHiddenByUser = true;
            new MainWindowScope { owner = this, showWindow = false }.ToggleMainWindow();
            systemIcon?.SetAppHidden(true);
        }

        /// <summary>
        /// Puts the window back to its default size and place.
        /// </summary>
        private void ResetLayout()
        {
            config.SaveDisplay(new WindowLayoutData(), string.Empty);
            InvokeExtensions.InvokeIfRequired(this, () =>
            {
                WindowState = FormWindowState.Normal;
                Size = FrameworkSize;
                Rectangle area = Screen.FromControl(this).WorkingArea;
                Location = new Point(area.Left + (area.Width - Width) / 2, area.Top + (area.Height - Height) / 2);
            });
        }

        /// <summary>
        /// Opens the options window on the given tab.
        /// </summary>
        protected void ShowOptions(string tabName)
        {
            InvokeExtensions.InvokeIfRequired(this, new ConfigNavigationScope { owner = this, tabName = tabName }.ShowConfigTab);
        }

        #endregion

        #region Exit

        /// <summary>
        /// Signs the user out: the next start shows the logon form.
        /// </summary>
        private void Logout()
        {
            config.Save(LoginInfo, false);
            ExitCode = ReloginExitCode;
            ExitInteract(true);
        }

        /// <summary>
        /// Shuts the application down and ends the process.
        /// </summary>
        /// <param name="closeWindow">true to close the main window first</param>
        protected void ExitInteract(bool closeWindow = true)
        {
            Trace.Instance.TraceInformation("Exiting, exit code {0}, by user request: {1}", ExitCode, CloseByUserRequest);
            ShutdownOnce();

            if (IsHandleCreated)
            {
                InvokeExtensions.InvokeIfRequired(this, new CloseScope { owner = this, closeWindow = closeWindow }.CloseAndDisposeIcon);
            }

            var scope = new TimerScope { exitTimer = new System.Timers.Timer(ExitDelayMs) { AutoReset = false } };
            scope.exitTimer.Elapsed += scope.OnExitTimerElapsed;
            scope.exitTimer.Start();
        }

        /// <summary>
        /// Stops the services of the session.
        /// </summary>
        private void ShutdownApplication()
        {
            featureTimer?.Dispose();
            FeatureUsageTracker.Instance.StopLogging();
            usageCommunicator?.Dispose();
            NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailabilityChanged;
            appUpdater?.Dispose();

            if (isSoftphone())
            {
                StopWindowsSoftphone();
            }

            config.Save();
        }

        /// <summary>
        /// Ends the process; for a relogin, reboot or theme change InteractRestart starts the application again.
        /// </summary>
        public static void DoExit()
        {
            if (RunUpgradeUtility)
            {
                switch (ExitCode)
                {
                    case ReloginExitCode:
                    case (int)ExecCodes.CHANGE_THEME:
                    case (int)ExecCodes.SLEEP_MODE:
                        InteractRestartExe.TryRelogin();
                        break;
                    case RebootExitCode:
                        InteractRestartExe.TryReboot();
                        break;
                }
            }

            Application.Exit();
            Environment.Exit(ExitCode);
        }

        /// <summary>
        /// The server wants a new password: the user is told and signed out to log on again.
        /// </summary>
        public static void HandleRequiredPasswordChange()
        {
            BaseFramework main = Instance;
            if (main == null)
            {
                return;
            }

            main.ShowMessageForm(MessageForm.DisplayType.Information, new StatusState(State.PasswordChangeRequired));
            main.Logout();
        }

        /// <summary>
        /// Tells the user that Outlook is not installed properly for the contact synchronization.
        /// </summary>
        public static void NotifyOfOutlookInstallIssue()
        {
            BaseFramework main = Instance;
            if (main == null)
            {
                return;
            }

            main.ShowMessageForm(MessageForm.DisplayType.Information, new StatusState(State.OutlookInstallIssue));
        }

        #endregion
    }
}
