using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using App;
using DevComponents.DotNetBar;
using NLog;
using Newtonsoft.Json;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.UpdateCheck;
using Fensatix.Interact.Updater;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Validation;
using Fensatix.Utility;
using Fensatix.Interact.Threading;
using Fensatix.Interact.Reporter;
using Fensatix.Interact.Diagnostics;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.UI
{
  public partial class BaseFramework : BrandedForm, RpcContext
  {
    private void ConfirmAndExit()
    {
      // The theme is switched only after the user confirms, and the exit code tells the restart
      // that a theme change caused it.
      if (ShowMessageForm(MessageForm.DisplayType.RESTART, new StatusState(State.PasswordChange_RequestChangeTheme)) == DialogResult.Cancel)
      {
        return;
      }

      ThemeSupport.SwitchTheme();

      ExitCode = (int)ExecCodes.CHANGE_THEME;
      ExitInteract(!NoAutoUpdater);
    }

    public static void SwitchSleepMode()
    {
      Instance.ConfirmSleepMode();
    }
    
    private void ConfirmSleepMode()
    {
      if (ShowMessageForm(MessageForm.DisplayType.LOW_POWER, new StatusState(State.PasswordChange_RequestChangeSleepMode)) == DialogResult.Cancel)
      {
        return;
      }

      // Exits with the sleep-mode code. The updater runs unless NoAutoUpdater is set.
      ExitCode = (int) ExecCodes.SLEEP_MODE;
      ExitInteract(!NoAutoUpdater);
    }

    /// <summary>
    /// Shows the configuration form, unless it is already shown modally.
    /// </summary>
    private void ShowConfigForm()
    {
      CrashTestInstigator.PossiblyInstigateCrash(CrashTestLocation.MainTimerPreCheck);

      if (this.ConfigForm.Visible) 
      {
        // If the ConfigForm is modal, it will ride above/below this form without regard to driver position.
        // Under that circumstance, additional positioning will be meaningless and in fact contra-productive.
        // Only switch focus under non-modal presentation.
        if (this.ConfigForm.Modal)
        {
          return;
        }
      }

      // ShowDialog throws on a form that is already visible, so a non-modal instance is closed
      // first.
      if (this.ConfigForm.Visible) 
      {
        this.ConfigForm.Close();
      }

      // When the main window is hidden, the dialog goes into the taskbar so the user can still
      // reach it.
      bool showInTaskBar = !this.Visible || IsHiddenByUser;
      this.ConfigForm.ShowInTaskbar = showInTaskBar == true;
      DialogResult dr = this.ConfigForm.ShowDialog(this);
    }

    /// <summary>
    /// Shows form with alert messages.
    /// </summary>
    virtual protected void ShowAlertsForm()
    {
    }
    
    /// <summary>
    /// Shows form with list of devices and status
    /// </summary>
    protected void ShowDevicesForm()
    {
      if (Phone.VolumeControl.IsShown)
      {
        Phone.VolumeControl.RaiseHide();
      }
      else
      {
        FeatureUsageTracker.Instance.LogFeatureUse(AnalyticsReportCategory.UXForm,UiEvent.DevicesOpen);
        Phone.VolumeControl.RaiseShow();
      }
    }
     
    /// <summary>
    /// Downloads the update and shows its progress, or lets the user upgrade manually
    /// </summary>
    private void StartUpdate()
    {
			if( appUpdater.AllowUserUpdate )
			{
        UserRequestedUpdate = true;
        PerformPreUpdateTasks();
        this.Updater.DownloadUpdate();
        StatusState state = new StatusState(State.Downloading, ErrorCode.Success);
        DialogResult result = ShowMessageForm(MessageForm.DisplayType.UPDATE, state);
        // Cancelling the progress dialog stops the download already started above.
        if(result == DialogResult.Cancel)
        {
          appUpdater.Downloader.Stop();
        }
        Activate();
      }
			else
			{
				// When users may not update in place, they are only shown the upgrade link for
				// newestVersion.
				ShowUpgradeForm();
			}
    }

		/// <summary>
		/// Send the users to the update URL manually
		/// </summary>
		private void ShowUpgradeForm()
		{
			var updateForm = new UpgradeUrlForm(newestVersion);
			DialogResult result = updateForm.ShowDialog(this);
		}

		/// <summary>
		/// Shows login dialog so a user can enter another Fensatix Server's settings.
		/// </summary>
		private bool ShowLoginDialog(bool dontAskFlag)
    {
      var form = new LoginDialog(LoginInfo, dontAskFlag);
      DialogResult result = form.ShowDialog(this);

      if (result == DialogResult.OK)
      {
        FeatureUsageTracker.Instance.LogFeatureUse(AnalyticsReportCategory.UXForm,UiEvent.UpdateUrlComplete);
        // The login is applied to the server and saved only when the dialog returns OK.
        LoginInfo.UpdateFrom(form.NewLoginInfo);
        FensatixServerImpl.Instance.Login = LoginInfo;

        config.Save(LoginInfo);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Gives child classes a chance to update contacts lists.
    /// </summary>
    virtual protected void RefreshContacts() { }

    /// <summary>
    /// Gives child classes a chance to install sync.
    /// </summary>
    virtual protected void InstallSync() { }

    /// <summary>
    /// Gives child classes a chance to install softphone.
    /// </summary>
    virtual protected void InstallSoftphone() { }

    /// <summary>
    /// Gives child classes a chance to handle shutdown related tasks, like shutting threads down or saving settings.
    /// </summary>
    virtual protected void PerformPreUpdateTasks() { }

    /// <summary>
    /// Shows a confirmation message to the user.
    /// </summary>
    /// <returns>true if the user confirmed</returns>
    private bool ConfirmPrompt()
    {
      StatusState message = new StatusState(State.Exiting, ErrorCode.Success);
      bool allowed = ShowMessageForm(MessageForm.DisplayType.IDLE, message) == DialogResult.OK;

      return allowed;
    }

    protected void advertise()
    {
      // Nothing is started when Advertising is null or empty.
      if (!String.IsNullOrEmpty(Advertising))
      {
        Process p = Process.Start(Advertising);
      }
    }

    
    private void OnRestoreRequested(object sender, EventArgs e)
    {
      RestoreHiddenApplication();
    }

    /// <summary>
    /// Starts off all of the checking, setting up the screen, launching application, etc.
    /// Also performs all of the updates if necessary.
    /// </summary>
    public Results startup(bool resetLogon)
    {
      Trace.Instance.TraceVerbose("Entering");

      Results results = new Results();
      SharedPrefs instance = SharedPrefs.Instance;
      // One-shot flag: it forces the logon prompt for this startup and is cleared at once, so
      // later startups are unaffected.
      if (instance.GetBool(Define.AppConfig.CONFIG_LOGON_SETTING, false))
      {
        SkipLogin = false;
        DontAskHandset = false;
        instance.SetSetting(Define.AppConfig.CONFIG_LOGON_SETTING, false.ToString());
      }

      // Load up the last connected account
      LoginInfo.UpdateFrom(config.LastLogin);
      setThemeColorTable();

      if (!SkipLogin)
      {
        if ((!Initialized) || NeedsLogon())
        {
          results = ShowLogonForm(resetLogon);
        }
      }

      // SkipLogin only applies to the current call and is reset whether or not logon ran.
      SkipLogin = false;
      if (results.Success)
      {
        new ProgressIndicator(CurrentPhase.Login);

        // The worker and its handlers are created once. Later startup calls reuse them, so the
        // events are not subscribed twice.
        if (BackgndWorker == null)
        {
          // Initialize the BackgroundWorker.
          BackgndWorker = new BackgroundWorker()
          {
            WorkerReportsProgress = true,
            WorkerSupportsCancellation = true
          };
          MessageForm.CancelRequest += OnMessageFormCancel;
          BackgndWorker.DoWork += OnWorkerDoWork;
          BackgndWorker.ProgressChanged += OnWorkerProgressChanged;
          BackgndWorker.RunWorkerCompleted += OnWorkerCompleted;
        }

        Validator.LogonInfo = LoginInfo;

        Trace.Instance.TraceVerbose("Launching progress form...");
        // The progress form is shown before the worker starts, so its cancel request can reach
        // OnMessageFormCancel while the work runs.
        MessageForm.ShowWithoutInvoke(this, MessageForm.DisplayType.WORKING, new StatusState());
        BackgndWorker.RunWorkerAsync();
      }

      return results;
    }

    private bool NeedsLogon()
    {
      // With "don't ask again" set, the prompt appears only when ForceLogin is set. Otherwise it
      // always appears.
      if (DontAskAgain)
      {
        return ForceLogin;
      }

      return true;
    }

    private Results ShowLogonForm(bool init)
    {
      Results results = new Results();

      if (LogonForm == null)
      {
        LogonForm = new LogonForm();
      }
      // LogonForm is reused between calls. Without init it keeps whatever was entered last time.
      if (init)
      {
        LogonForm.LogonInfo.UpdateFrom(config.LastLogin);
        LogonForm.DontAskFlag = config.LastUsersDontAsk;
        LogonForm.Version = ApplicationHelper.ApplicationVersion;
      }

      if (LogonForm.ShowLogon() == DialogResult.OK)
      {
        DontAskAgain = LogonForm.DontAskFlag;
        if(DontAskAgain)
        {
          FeatureUsageTracker.Instance.LogFeatureUse(AnalyticsReportCategory.UXForm,UiEvent.LogonFormDontAskAgainDecision);
        }
        LoginInfo.UpdateFrom(LogonForm.LogonInfo);
        AlwaysEnableSyncInDebug = LogonForm.AlwaysEnableSync;
        Initialized = true;
      }
      else
      {
        // Cancelling the logon makes startup skip the background work.
        results.ErrorCode = ErrorCode.UpdatesCancelled;
      }
      return results;
    }

    private void OnMessageFormCancel(object sender, EventArgs e)
    {
      // Queue up the requested disconnect on a background thread to prevent locking the UI
      Action action = () =>
      {
        Trace.Instance.TraceVerbose("User requested to abort Test Points or Login, attempting to cancel...");

        // A cancel while the worker is idle is ignored and does not exit the application.
        if (BackgndWorker != null && BackgndWorker.IsBusy)
        {
          Trace.Instance.TraceVerbose("Test Points/Login Worker thread reports as busy, attempting to cancel...");

          BackgndWorker.CancelAsync();

          Trace.Instance.TraceInformation("Test Points/Login worker thread cancelled, going down...");

          // Indicate the close is being done via user request so the infrastructure can take it from there.
          CloseByUserRequest = true;

          // This will close the parent form which will indirectly, indirectly close this child form
          ExitInteract();  

          Trace.Instance.TraceVerbose("Cancelled.");
        }
        else
        {
          Trace.Instance.TraceVerbose("Ignoring cancel, thread not busy...");
        }
      };

      ThreadPoolWrapper.DoAction(action, "CancelThread");
    }

    protected void showAboutBox(bool show=true)
    {
      InvokeExtensions.InvokeIfRequired(this, () =>
        {
          CatsAboutBox ab = getAboutBox();
          if(!Debugger.IsAttached)
          {
            ab.Jenkins();
          }

          if(show)
          {
            DialogResult dialog = ab.ShowDialog(this);
          }
          else
          {
            ab.ShowInTaskbar =  false;
            ab.Show();
            ab.Activate();
            ab.BringToFront();
            ab.Hide();
            ab.Close();
          }
        }
      );
    }

    protected CatsAboutBox getAboutBox()
    {
      CatsAboutBox ab = new CatsAboutBox();

      ab.SetColorTheme();
      ab.LicensedTools = getLicensedTools();

      ab.SyncVersion = ConfigExpert.SyncVersion;
      ab.SoftphoneVersion = ConfigExpert.SoftphoneVersion;

        return ab;
    }

    virtual public void showForm(bool visible)
    {
      InvokeExtensions.InvokeIfRequired(this, () =>
      {
        if (visible)
        {
          Open();
        }
        else
        {
          // Hidden as well as closed, so the form is not left visible.
          Close();
          this.Hide();
        }
      }
      );
    }

    bool CopyFileWithDirectory(string confFile, string logFolder)
    {
      // A null or empty source returns false before anything is created.
      if (string.IsNullOrEmpty(confFile))
      {
        return false;
      }

      // logFolder is a file path; its parent directory is created, which does nothing if it
      // already exists.
      string directory = Path.GetDirectoryName(logFolder);
      if (Directory.CreateDirectory(directory) == null)
      {
        Trace.Instance.TraceError("CheckForLogFolder: " + directory + " does not exist; creation failed");
        return false;
      }

      return EncryptedFileWriter.WriteEncryptedFile(confFile, logFolder);
    } 

    /// <summary>
    /// Returns the user associated with this Fensatix handset.  In the event that no user is associated with this handset,
    /// or the network is unavailable null is returned.
    /// </summary>
    /// <returns>An instance of User associated with this handset</returns>
    private User GetFirstUser()
    {
      Object[] objects = FensatixServerImpl.Instance.Config.GetObjects(ServerConfigEnums.USERS);
      // Returns null when no user owns a handset whose ID equals DeviceId.
      return objects.Cast<User>().FirstOrDefault(user => user.Handsets.Any(handset => handset.ID.ID == DeviceId));
    }

    /// <summary>
    /// Returns the user's full name followed by an underscore.  In the event that there is no user or the user has no name,
    /// null is returned.
    /// </summary>
    /// <returns>The name prefix of the user</returns>
    public static string GetLoggedInUserNamePrefix(User user)
    {
      if (user == null || String.IsNullOrEmpty(user.FullName))
      {
        return null;
      }

      // FullName is trimmed so this prefix matches the one BuildHandsetName puts into handset
      // descriptions.
      return user.FullName.Trim() + "_";
    }

    public static string GetCleanHandsetDescription(User user, string description)
    {
      string namePrefix = GetLoggedInUserNamePrefix(user);

      if (String.IsNullOrEmpty(namePrefix))
      {
        return description;
      }

      // Replace strips every occurrence of the prefix, not only a leading one. For example, "Front
      // Desk_PC1" becomes "PC1".
      return description.Replace(namePrefix,"");
    }

    /// <summary>
    /// Starts the softphone module if one is available.
    /// </summary>
    /// <param name="forceRestart">true to forcefully register the softphone, false to check for existing registration and license</param>
    /// <param name="allowSteal">if true will steal calls from any other existing softphone connection</param>
    /// <param name="checkRoutes">if true check for a better route before allowing soft phone start</param>
    /// <returns>an error code to indicate if softphone started</returns>
    protected ErrorCode StartSoftphone(bool forceRestart, bool allowSteal, bool checkRoutes)
    {
      LoggedOnHandset myPhone = loggedOnHandset;
      return StartSoftphoneCore(ref myPhone, forceRestart, allowSteal, checkRoutes);
    }

    /// <summary>
    /// Requests the softphone license for the handset and, for a handset without a BLF node, switches to the matching secondary handset.
    /// </summary>
    /// <param name="myPhone">a reference to the LogedOnHandset to prepare</param>
    /// <param name="forceRestart">true to forcefully request the license</param>
    /// <returns>an error code to indicate if the handset is ready</returns>
    private ErrorCode PrepareHandset(ref LoggedOnHandset myPhone, bool forceRestart)
    {
      Trace.Instance.TraceInformation("Entering.");

      if (myPhone == null)
      {
        return ErrorCode.LoginFailed;
      }

      if (!myPhone.isWindowsHandset())
      {
        return ErrorCode.WindowsPhoneNotAllowed;
      }

      // Need to go get the BLFNode
      bool shouldGetForeignSoftphone = myPhone.NodeID == null;

      Trace.Instance.TraceInformation("Phone's BLF Node ID: " + DeviceId);

      // Get this application's device ID
      string nameOfHandset = BuildHandsetName(myPhone);

      Results sendResults = CheckHandsetLicenses(myPhone, nameOfHandset, forceRestart);

      if (sendResults.ErrorCode != ErrorCode.Success)
      {
        Trace.Instance.TraceError("Failed to request a soft phone lock: " + sendResults.ErrorCode);
        return sendResults.ErrorCode;
      }

      // We (should) now have a valid (non-null) BLFNode, so we need to go get that same phone from the handsets list and connect to it
      LoggedOnHandset secondaryPhone = null;
        
      // If we should be getting a foreign soft phone, do so now and prepare to start whatever that happens to be
      if (shouldGetForeignSoftphone)
      {
        // The license request for the secondary handset is never forced, whatever the caller asked
        // for the primary one.
        forceRestart = false;
        secondaryPhone = FindHandsetByDescription(nameOfHandset);

        if (secondaryPhone == null)
        {
          sendResults.ErrorCode = ErrorCode.LoginFailed;
          Trace.Instance.TraceError("Failed to request and receive secondary soft phone lock: " + sendResults.ErrorCode);
          return sendResults.ErrorCode;
        }

        // The name is rebuilt from the secondary handset and licensed again. The handset is then
        // looked up a second time, because each lookup reloads the server config and the first
        // result may be stale.
        nameOfHandset = BuildHandsetName(secondaryPhone);
        sendResults = CheckHandsetLicenses(secondaryPhone, nameOfHandset, forceRestart);
        if (sendResults.ErrorCode != ErrorCode.Success)
        {
          Trace.Instance.TraceError("Failed to request and receive secondary soft phone lock: " + sendResults.ErrorCode);
          return sendResults.ErrorCode;
        }

        secondaryPhone = FindHandsetByDescription(nameOfHandset);
        if (secondaryPhone == null)
        {
          sendResults.ErrorCode = ErrorCode.LoginFailed;
          Trace.Instance.TraceError("Failed to request and receive secondary soft phone lock: " + sendResults.ErrorCode);
          return sendResults.ErrorCode;
        }
      }
      else
      {
        // Just make sure there's no side-effects
        secondaryPhone = myPhone;
      }

      // myPhone is by ref, so the caller's variable now points at the secondary handset when one
      // was used. StartSoftphone passes a local copy, so the loggedOnHandset field itself is not
      // replaced.
      myPhone = secondaryPhone;
      return ErrorCode.Success;
    }

    private ErrorCode StartSoftphoneCore(ref LoggedOnHandset myPhone, bool forceRestart, bool allowSteal, bool checkRoutes)
    {
      Trace.Instance.TraceInformation("Entering.");
      
      if (myPhone == null)
      {
        return ErrorCode.LoginFailed;
      }

      if (!myPhone.isWindowsHandset())
      {
        return ErrorCode.WindowsPhoneNotAllowed;
      }

      // Before we do anything, let's check to ensure the network isn't degraded
      // Note, this is split from the main allowSteal logic because we also need to *not* steal in the event of a route change
      if (checkRoutes)
      {
        bool routesChanged = FensatixServerImpl.Instance.IsBetterRouteAvailable();
        Trace.Instance.TraceInformation($"Better route available: {routesChanged}");

        if (routesChanged)
        {
          return ErrorCode.RouteChanged;
        }
      }

      // allowSteal is passed in as PrepareHandset's forceRestart, so it decides whether the
      // license request is forced. The forceRestart argument of this method only reaches
      // LaunchSoftphone.
      ErrorCode result = PrepareHandset(ref myPhone, allowSteal);
      if (result != ErrorCode.Success)
      {
        Trace.Instance.TraceError($"Failed to start the softphone: {result}");
        return result;
      }

      Trace.Instance.TraceInformation("Softphone activated, now initiallizing the errant call state reporter...");

      int newPort;
      ErrorCode portResult = LaunchSoftphone(forceRestart, out newPort);
      if (portResult != ErrorCode.Success)
      {
        return portResult;
      }

      // -1 means LaunchSoftphone gave no new port. Any other value is stored on the handset
      // actually used, cast to ushort, and saved to CONFIG_REPORTING_PORT.
      if (newPort != -1)
      {
        myPhone.Port = (ushort)newPort;
        SharedPrefs.Instance.SetSetting(Define.AppConfig.CONFIG_REPORTING_PORT, newPort.ToString());
      }

      Trace.Instance.TraceInformation("Errant call state reporter started.");

      return ErrorCode.Success;
    }

    private int GetPreferredPort()
    {
      int portNumber = PortFinder.FindPort(Define.AppConfig.CONFIG_REPORTING_PORT, Define.AppConfig.CONFIG_REPORTING_PORT_DEFAULT);
      // Only a result equal to the default triggers the lookup under the alternate key, which
      // again falls back to the same default.
      if (portNumber == Define.AppConfig.CONFIG_REPORTING_PORT_DEFAULT)
      {
        return PortFinder.FindPort(Define.AppConfig.CONFIG_REPORTING_PORT_ALT, Define.AppConfig.CONFIG_REPORTING_PORT_DEFAULT);
      }

      return portNumber;
    }
    
    private LoggedOnHandset FindHandsetByDescription(string desiredHandsetName)
    {
      var serverLicenses = FensatixServerImpl.Instance.SoftphoneLicense;
      LoggedOnHandset myPhone = null;

      // Refreshing to ensure we're getting the latest and greastest info
      FensatixServer server = FensatixServerImpl.Instance;
      // ReloadConfig replaces server.Config. Every call to this method costs a config reload.
      ServerConfig oldConfig = server.Config;
      server.ReloadConfig(Validator.LogonInfo);
      object[] allHandsets = server.Config.GetObjects(ServerConfigEnums.HANDSETS);
      for(int i = 0;i < allHandsets.Length;i++)
      {
        LoggedOnHandset h = (LoggedOnHandset) allHandsets[i];
        if (!String.IsNullOrEmpty(h.IP))
        {
          if(h.isWindowsHandset())
          {
            // This is a substring match, and the first match in list order wins. Handsets with no
            // IP or that are not Windows handsets are never matched.
            if (h.Description.Contains(desiredHandsetName))
            {
              myPhone = h;
              break;
            }
          }
        }
      }

      // Got the phone we need
      return myPhone;
    }

    /// <summary>
    /// Determines if there is a secondary softphone license available 
    /// and if so, connect it 
    /// </summary>
    private Results CheckHandsetLicenses(LoggedOnHandset handsetWithLicense, string desiredHandsetName, bool forceLogin)
    {
      return FensatixServerImpl.Instance.CheckWispLicenses(handsetWithLicense, desiredHandsetName, forceLogin);
    }

    private string BuildHandsetName(LoggedOnHandset phone)
    {
      string handsetIdentifier = GetHandsetIdentifier(phone);
      // The prefix is null when there is no user or no name, and concatenating null yields
      // nothing. With a name the result is "Front Desk_HOST_id"; without one it is "HOST_id".
      return GetLoggedInUserNamePrefix(GetFirstUser()) + Environment.MachineName + "_" + handsetIdentifier;
    } 
  }
}
