/*
 * Serves as the shared base of the softphone's main form. The constructor records itself as the
 * static Instance and starts feature-usage logging on a repeating timer. It then takes one of two
 * setup paths, depending on whether licenses are to be skipped. Initialize must run after
 * construction: it loads configuration, starts services and the updater, and connects the message
 * form to phase changes and update availability. Tray menu clicks are turned into CATSOperation
 * values and sent to handler methods. Restart prompts from any source share one interlocked flag,
 * so at most one countdown dialog opens until that flag is reset to 0.
 */
using Fensatix.Analytics;
using System.Threading;
using System;
using Fensatix.Analytics.Enums;
using System.Windows.Forms;
using System.IO;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using System.Drawing;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Facility;
using DevComponents.DotNetBar;
using Fensatix.Interact.Validation;
using Fensatix.Utility;
using Fensatix.Interact.Updater;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Fensatix.Utility.WinFormsExt.Interfaces;
using System.Linq;
using Fensatix.ServerApi.V1.Dto.Common;
using Fensatix.InteractAppCenterData;
using Fensatix.Interact.Validation.Enums;
using Fensatix.Interact.Security;
using Fensatix.Interact.UI.Forms.Update;
using Fensatix.Interact.Notifications;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.Security.Encryption;
using Fensatix.Interact.ValidationProperties;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Attribute;
using Fensatix.Interact.UI.Forms;
using System.Runtime.InteropServices.ComTypes;
using System.ComponentModel;
using Fensatix.Interact.Phone.Rpc;
using Microsoft.WindowsAPICodePack.Taskbar;
using System.Runtime.CompilerServices;
using Fensatix.Interact.Validation.ExitActions;
using Fensatix.Interact.Lib.Utility;
using Fensatix.Interact.Val;
using Fensatix.Interact.Validation.Upgrades;
using Fensatix.Interact.Validation.StateProcessors;
using Fensatix.Interact.Notifications.WispMessages;
using Fensatix.Interact.Data.Appcon;
using Fensatix.Interact.Data.Appcon.Action;
using System.Diagnostics.CodeAnalysis;
using Fensatix.Interact.Restart;
using Fensatix.Interact.UI.Forms.Tablet;
using Fensatix.Interact.Types;
using Fensatix.ServerApi.Extensions;
using Newtonsoft.Json;
using Fensatix.Utility.WinFormsExt;
using Fensatix.ServerApi;
using Fensatix.ServerApi.V1.Dto.Accounts;
using Fensatix.Interact.SystemCfg;
namespace Fensatix.Interact.UI
{
    /// <summary>
    /// CATS base class for CTI Softphone Framework.
    /// </summary>
    public partial class BaseFramework : BrandedForm, RpcContext
    {
        #region Statics
        /// <summary>
        /// Backing field for Instance, set by the constructor. Static callers such as
        /// HandleException and SwitchTheme reach the form through it.
        /// </summary>
        private static BaseFramework currentForm;
        protected static Utility.UnhandledExceptionHelper _exceptionHelper;
        /// <summary>
        /// Process exit codes kept as named constants so that the code setting ExitCode and
        /// whatever reads the process result agree on the values.
        /// </summary>
        protected const int ReloginExitCode = 3;
        protected const int RebootExitCode = 100;
        /// <summary>
        /// 60 × 60 × 1000 = 3,600,000 milliseconds.
        /// </summary>
        private const int OneHourMs = 60 * 60 * 1000; // one hour
        /// <summary>
        /// Backing field for ExitCode. It starts at 0 until something assigns it.
        /// </summary>
        private static int exitCode;
        private static bool freeLicensesEnabled;
        private static bool skipLoginEnabled;
        private static bool forceLoginEnabled;
        private static bool noSplashFormEnabled;
        /// <summary>
        /// The only startup flag that starts true; the other flags above start false.
        /// </summary>
        private static bool runUpgradeUtilityEnabled = true;
        protected const string NotDefined = "Not Defined";
        protected const string ConfigFileName = "InteractConfig.xml";
        /// <summary>
        /// Switch strings kept beside the static flags of matching names below.
        /// </summary>
        protected const string FreeLicensesArg = "/freeLicenses";
        protected const string SkipLoginArg = "/skipLogin";
        protected const string ForceLoginArg = "/forceLogin";
        protected const string NoSplashArg = "/noSplash";
        private const string NoUpgradeUtilityArg = "/noUpgradeUtility";
        protected const string DefaultAdvertising = "http://www.phonevendor.example/products/business-phone-system-software/interact-upgrade-options";
        /// <summary>
        /// 12 × 3600 = 43,200, so this value is in seconds, unlike OneHourMs, which is in
        /// milliseconds.
        /// </summary>
        protected const int TwelveHours = 43200;
        /// <summary>
        /// Unlike TwelveHours, this value is in milliseconds: 4000 ms is four seconds.
        /// </summary>
        protected const int FourSeconds = 4000;
        private const string DeskphoneName = "Deskphone";
        private const string SoftphoneName = "Interact Softphone";

        private static BaseFramework Instance { get => currentForm; set => currentForm = value; }
        protected static int ExitCode { get => exitCode; set => exitCode = value; }
        protected static bool FreeLicenses { get => freeLicensesEnabled; set => freeLicensesEnabled = value; }
        protected static bool SkipLogin { get => skipLoginEnabled; set => skipLoginEnabled = value; }
        protected static bool ForceLogin { get => forceLoginEnabled; set => forceLoginEnabled = value; }
        protected static bool NoSplashForm { get => noSplashFormEnabled; set => noSplashFormEnabled = value; }
        protected static bool RunUpgradeUtility { get => runUpgradeUtilityEnabled; set => runUpgradeUtilityEnabled = value; }
        #endregion

        #region Functions
        #region Statics
        /// <summary>
        /// Handles an Unhandled Exception
        /// </summary>
        public static void HandleException()
        {
            // Requires that a BaseFramework has already been constructed, because Instance is
            // assigned in the constructor. It goes through ShowRestartNotification, so if a
            // restart prompt is already showing, this call does nothing.
            Instance.ShowRestartNotification(TimedRestartForm.RestartFormType.UnhandedException);
        }

        #endregion

        protected void ShowRestartNotification(TimedRestartForm.RestartFormType restartFormType)
        {
            // The exchange moves restartNotifyState from 0 to 1 atomically, so of two threads
            // reporting failures at once, only the first gets 0 back and opens the dialog. Every
            // later caller sees 1 and returns until the field is set back to 0.
            if (Interlocked.CompareExchange(ref restartNotifyState, 1, 0) != 0)
            {
                return;
            }

            TimedRestartForm countdownForm = new TimedRestartForm(restartFormType, CloseAfterDialog);
            // Modal, so the calling thread waits here until the countdown dialog closes.
            countdownForm.ShowDialog();
        }

        protected void ShowRpcFailureNotification()
        {
            // Goes through the same one-time gate as HandleException, so an RPC failure and an
            // unhandled exception never stack two countdown dialogs.
            ShowRestartNotification(TimedRestartForm.RestartFormType.RpcFailure);
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor, it will call the default constructor using the default flag
        /// </summary>
        public BaseFramework()
            : this(false)
        { }

        // <summary>
        // Constructor
        // </summary>
        // <param name="freeLicenses">Should we attempt to start without using licenses.</param>
        // <param name="isInstall">True if we are running the installer.</param>
        public BaseFramework(bool freeLicenses, bool isInstall)
            : this(freeLicenses)
        {
            // Validator is not assigned in the single-argument constructor, so it may still be
            // null here; in that case the install flag is not recorded.
            if (Validator != null)
            {
                Validator.IsInstall = isInstall;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="freeLicenses">Should we attempt to start without using licenses</param>
        public BaseFramework(bool freeLicenses)
        {
            // Set first, before any setup that could fail, so the static exception path can
            // already find this form.
            Instance = this;
            UIInvoker.Instance.MainControl = this;

            usageCommunicator = new App.FileFeatureUsageCommunicator();
            FeatureUsageTracker.Instance.StartLogging(usageCommunicator);
            // The launch is logged once per constructed form, straight after logging has been
            // started with the file communicator.
            FeatureUsageTracker.Instance.LogFeatureUse(ApplicationCheckNames.InteractLaunched);

            //Set up the usageTimer
            featureTimer = new ThreadingTimerWrapper(TrackFeatureUsage, null, 5, 5, "InteractUsageCheck");

            // With free licenses, configuration is loaded and InitializeCats runs without calling
            // InitializeComponent here. Otherwise only the designer components and resources are
            // built, and configuration waits for Initialize.
            if (freeLicenses)
            {
                LoadConfiguration();
                InitializeCats();
            }
            else
            {
                InitializeComponent();
                initializeResources();
            }
        }

        /// <summary>
        /// Fixed client sizes and minimum sizes for the lite window and the full framework window.
        /// </summary>
        protected readonly Size LiteSize = new Size(640, 260);
        protected readonly Size LiteMinSize = new Size(416, 206);
        protected readonly Size FrameworkSize = new Size(716, 350);
        protected readonly Size FrameworkMinSize = new Size(430, 216);
        /// <summary>
        /// Taken from the configuration singleton when the form is created, so every reference to
        /// config shares that one object.
        /// </summary>
        protected Data.Configuration config = Data.Configuration.Instance;
        #endregion

        /// <summary>
        /// Fire the PhaseChanged event to peform a phase check.
        /// </summary>
        internal event PhaseEventHandler PhaseChanged;

        /// <summary>
        /// Win32 calls used to bring a window to the front and to change its show state through a
        /// native window handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern IntPtr SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        private AppUpdater updaterInstance;
        private AppUpdater Updater { get => updaterInstance; set => updaterInstance = value; }

        private bool initializedFlag;
        private bool Initialized { get => initializedFlag; set => initializedFlag = value; }
        private bool dontAskAgainFlag;
        private bool DontAskAgain { get => dontAskAgainFlag; set => dontAskAgainFlag = value; }
        private bool dontAskHandsetFlag;
        private bool DontAskHandset { get => dontAskHandsetFlag; set => dontAskHandsetFlag = value; }
        protected CatsAboutBox AboutBox;
        protected bool AlwaysEnableSyncInDebug;
        private bool dialogOpenFlag;
        /// <summary>
        /// Lock object for code that must not run on two threads at once.
        /// </summary>
        private object syncLock = new object();

        private Data.ConfigurationExpert configExpertCache;

        protected Data.ConfigurationExpert ConfigExpert
        {
            get
            {
                // Built on first read and cached, so every later read returns the same
                // ConfigurationExpert.
                if (configExpertCache == null)
                {
                    configExpertCache = this.CreateConfigurationExpert();
                }

                return configExpertCache;
            }
        }

        private bool hiddenByUserFlag;
        protected bool IsHiddenByUser { get => hiddenByUserFlag; private set => hiddenByUserFlag = value; }
        private FormWindowState unhiddenWindowStateValue;
        protected FormWindowState UnhiddenWindowState { get => unhiddenWindowStateValue; set => unhiddenWindowStateValue = value; }
        private bool startAppFlag;
        protected bool StartApp { get => startAppFlag; set => startAppFlag = value; }
        private Validation.FrameworkValidator validatorInstance;              // Validation component
        private Validation.FrameworkValidator Validator { get => validatorInstance; set => validatorInstance = value; }

        /// <summary>
        /// Created once with the form. The field is readonly, so the reference is never swapped,
        /// though its contents may change.
        /// </summary>
        private readonly ServerLoginInfo loginInfoCache = ServerLoginInfo.Create();

        private BackgroundWorker backgroundWorker;
        private BackgroundWorker BackgndWorker { get => backgroundWorker; set => backgroundWorker = value; }

        private Phone.Phone phoneInstance;
        public Phone.Phone Phone { get => phoneInstance; set => phoneInstance = value; }

        private bool connectedFlag;
        private bool phoneShutdownFlag;
        private ErrorCode shutdownErrorCodeValue;
        private Validation.StateDetails shutdownStateValue;

        protected bool Connected
        {
            get
            {
                return connectedFlag;
            }

            set
            {
                connectedFlag = value;
            }
        }

        protected bool PhoneShutdown
        {
            get
            {
                return phoneShutdownFlag;
            }

            set
            {
                phoneShutdownFlag = value;
            }
        }

        protected ErrorCode ShutdownErrorCode
        {
            get
            {
                return shutdownErrorCodeValue;
            }

            set
            {
                shutdownErrorCodeValue = value;
            }
        }

        protected Validation.StateDetails ShutdownStateDetails
        {
            get
            {
                return shutdownStateValue;
            }

            set
            {
                shutdownStateValue = value;
            }
        }

        private bool initializedState;
        public bool IsInitialized { get => initializedState; private set => initializedState = value; }
        private bool configFailedFlag;
        public bool ConfigFailedToLoad { get => configFailedFlag; private set => configFailedFlag = value; }

        protected StartupAnalytics _startupAnalytics;

        /// <summary>
        /// Drives TrackFeatureUsage on the interval passed in the constructor.
        /// </summary>
        private readonly ThreadingTimerWrapper featureTimer;
        /// <summary>
        /// Running total of usage units. Each timer tick adds 5.
        /// </summary>
        private int featureUsageTicks;
        private App.LogonForm logonFormInstance;
        private App.LogonForm LogonForm { get => logonFormInstance; set => logonFormInstance = value; }
        private MessageForm messageFormInstance;
        protected MessageForm MessageForm { get => messageFormInstance; set => messageFormInstance = value; }
        private ConfigForm configFormInstance;
        protected ConfigForm ConfigForm { get => configFormInstance; set => configFormInstance = value; }
        private CatsNotifyIcon notifyIconInstance;
        protected CatsNotifyIcon systemIcon { get => notifyIconInstance; set => notifyIconInstance = value; }
        private LiteCallDisplayMgr liteWindowInstance;
        protected LiteCallDisplayMgr LiteWindow { get => liteWindowInstance; set => liteWindowInstance = value; }
        private string advertisingText;
        private string Advertising { get => advertisingText; set => advertisingText = value; }

        private void TrackFeatureUsage(object state)
        {
            // After three ticks the total is 15. LogFeatureMaxValue receives the running total
            // each time rather than the increment.
            featureUsageTicks += 5;
            FeatureUsageTracker.Instance.LogFeatureMaxValue(ApplicationCheckNames.Usage, featureUsageTicks);
            FeatureUsageTracker.Instance.LogFeatureUse(ApplicationCheckNames.UsageUpdated);
        }

        private bool doUpdateTestingFlag;
        private bool DoUpdateTesting { get => doUpdateTestingFlag; set => doUpdateTestingFlag = value; }
        private bool userRequestedUpdateFlag;
        private bool UserRequestedUpdate { get => userRequestedUpdateFlag; set => userRequestedUpdateFlag = value; }
        private int restartNotifyState;
        private const int MaxAttemptCount = 9;
        private const int MaxFailureCount = 5;

        private bool featureLoggingStarted;
        private readonly FeatureUsageCommunicator usageCommunicator;
        private bool handsetLoggedFlag;
        private LoggedOnHandset loggedOnHandset;
        private System.Windows.Forms.Timer messageTimer;
        private bool restartPendingFlag;
        private WispMessage lastWispMessage;
        private Version newestVersion;
        private IContainer components;
        private AppUpdater appUpdater;
        private NotifyIcon trayIcon;

        public void Initialize()
        {
            Fensatix.Utility.Trace.Instance.TraceVerbose(App.Strings.ReadString(64871));
            bool configLoaded = LoadConfiguration();
            // The two flags are always opposite: ConfigFailedToLoad is set here and IsInitialized
            // is set to the same load result at the end. Services and the updater still start when
            // loading fails.
            ConfigFailedToLoad = !configLoaded;
            InitializeServices();
            InitializeUpdater();
            this.MessageForm = new MessageForm();
            // appUpdater must be non-null by this point, since its Poller is read to subscribe.
            // InitializeUpdater runs just before.
            appUpdater.Poller.UpdateAvailableButUserUpdateNotSupported += OnUpdateAvailable;
            // Raising PhaseChanged from now on updates this MessageForm. Each call of Initialize
            // builds a new MessageForm and adds another handler to both events.
            PhaseChanged += this.MessageForm.UpdatePhase;
            Fensatix.Utility.Trace.Instance.TraceVerbose(App.Strings.ReadString(64902));
            IsInitialized = configLoaded;
        }

        private void OnUpdateAvailable(object sender, Version version)
        {
            // With no version in the event, the validator's newest known version is used. If the
            // validator is also null, newestVersion becomes null, and the update state is enabled
            // anyway.
            newestVersion = version ?? Validator?.NewestVersionAvail;
            updateStateEnabled(true);
        }

        /// <summary>
        /// Handles menu selections from the system tray
        /// </summary>
        /// <param name="sender">The menu item that was clicked</param>
        /// <param name="e">The event arg</param>
        private void OnMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                // Clicks from anything that is not a MenuItem are ignored. The item's Tag must
                // hold a CATSOperation, or the cast throws and the exception is dropped below.
                System.Windows.Forms.MenuItem menuitem = sender as System.Windows.Forms.MenuItem;

                if (menuitem != null)
                {
                    processMenuClick((CATSOperation)menuitem.Tag);
                }
            }
            catch (Exception)
            {
                // Make sure this thread doesn't kill the whole app, catch any exceptions before they can go 
                // any farther.
            }
        }

        /// <summary>
        /// Called to process the menu item selected from the system tray
        /// </summary>
        /// <param name="operation"></param>
        protected virtual void processMenuClick(CATSOperation operation)
        {
            // Virtual so derived frameworks can add or replace operations. An operation with no
            // case here does nothing.
            switch (operation)
            {
                case CATSOperation.ShowLite:
                    LiteWindow.Show(true);
                    break;
                case CATSOperation.HideLite:
                    LiteWindow.Hide(true);
                    break;
                case CATSOperation.RestoreDevice:
                    ShowDevicesForm();
                    break;
                case CATSOperation.Logout:
                    Logout();
                    break;
                case CATSOperation.Preferences:
                    // The preference reset runs only after the user confirms. It clears the
                    // don't-ask setting and turns the still-running notice back on before
                    // rebuilding the layout.
                    if (ConfirmPrompt())
                    {
                        FeatureUsageTracker.Instance.LogFeatureUse(ApplicationCheckNames.UserPrefOpen);
                        config.LastUsersDontAsk = false;
                        ConfigExpert.NotificationElement.DisplayStillRunningMessage = true;
                        ResetLayout();
                    }
                    break;
                case CATSOperation.OptionsForm:
                    ShowConfigForm();
                    break;
                case CATSOperation.RestoreApplication:
                    ShowLoginDialog(true);
                    break;
                case CATSOperation.ChangePin:
                    // A null second argument and false are passed as-is. The result of the dialog
                    // is not checked.
                    ChangePinForm pinForm = new ChangePinForm(LoginInfo, null, false);
                    pinForm.ShowDialog(this);
                    break;
                case CATSOperation.ChangePassword:
                    ChangePasswordForm passwordForm = new ChangePasswordForm(LoginInfo);
                    // The new password is copied into LoginInfo before saving, so config.Save
                    // writes the changed value. A cancelled dialog leaves both the login info and
                    // the saved configuration untouched.
                    if (passwordForm.ShowDialog(this) == DialogResult.OK)
                    {
                        LoginInfo.Password = passwordForm.NewPassword;
                        config.Save(LoginInfo);
                    }
                    break;
                case CATSOperation.UpgradeOptions:
                    advertise();
                    break;
                case CATSOperation.ExitApp:
                    // The true argument is passed to ExitInteract for a user-chosen exit from the
                    // tray.
                    ExitInteract(true);
                    break;
                case CATSOperation.UnhideApp:
                    RestoreHiddenApplication();
                    break;
                case CATSOperation.HelpAbout:
                    showAboutBox();
                    break;
                case CATSOperation.CheckForUpdates:
                    StartUpdate();
                    break;
                case CATSOperation.InstallSync:
                    InstallSync();
                    break;
                case CATSOperation.InstallSoftphone:
                    InstallSoftphone();
                    break;
                case CATSOperation.ShowAlerts:
                    ShowAlertsForm();
                    break;
            }
        }

        public static void SwitchTheme()
        {
            // Static entry point that acts on the current form. Like HandleException, it needs a
            // constructed BaseFramework in Instance.
            Instance.ConfirmAndExit();
        }
    }
}
