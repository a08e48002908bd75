using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Analytics;
using Fensatix.Interact.Threading;
using Fensatix.Interact.UI;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using App;
using OutlookAccess;
using Thread = System.Threading.Thread;
using Trace = Fensatix.Utility.Trace;
using static Fensatix.Interact.Utility.AppCenterWrapper;

namespace Fensatix.Interact.Data.Outlook
{
  /// <summary>
  /// Monitor and provides access to an outlook application object.
  /// Sets up a static instance when first called that opens Outlook and polls it. Provides access to the instance
  /// and restarts it as needed.
  /// </summary>
  public class OutlookAppMonitor
  {
    /// <summary>
    /// Enum for the SystemMetric visible session
    /// </summary>
    private enum SystemMetric
    {
      /// <summary>
      /// This system is running in the context of terminal services.
      /// </summary>
      RemoteSession = 0x1000,
    }

    /// <summary>
    /// Wrapper for the outlook app
    /// </summary>
    public interface OutlookApp : IDisposable
    {
      /// <summary>
      /// Gets the version of Outlook 
      /// </summary>
      string Version { get; }

      /// <inheritdoc cref="BelletorOutlookApplication"/>
      BelletorOutlookFolders Folders { get; }

      /// <inheritdoc cref="BelletorOutlookApplication"/>
      bool HasExplorer { get; }

      /// <inheritdoc cref="BelletorOutlookApplication"/>
      BelletorOutlookFolder GetDefaultFolder(BelletorOutlookDefaultFolderType folderType);

      /// <summary>
      /// Gets an item from the specified ID
      /// </summary>
      /// <param name="entryId">The entry ID of the item to retrieve</param>
      /// <param name="storeId">The ID of the folder containing the item, if known</param>
      /// <returns>The item with the requested ID</returns>
      BelletorOutlookItem GetItemFromID(string entryId, string storeId);

      /// <summary>
      /// Gets a folder from the specified ID
      /// </summary>
      /// <param name="entryId">The entry ID of the folder to retrieve</param>
      /// <param name="storeId">The ID of the store containing the folder, if known</param>
      /// <returns>The folder with the requested ID</returns>
      BelletorOutlookFolder GetFolderFromID(string entryId, string storeId);
    }

    /// <summary>
    /// The outlook app instance
    /// </summary>
    private class OutlookAppSession : OutlookApp
    {
      /// <summary>
      /// Number of times this instance has been referenced
      /// </summary>
      private int _referenceCount;

      /// <summary>
      /// The outlook application
      /// </summary>
      private BelletorOutlookApplication _application;

      /// <summary>
      /// Whether the monitor keeps this instance alive
      /// </summary>
      private bool _outlookIsLoggedOn;

      /// <summary>
      /// Outlook name space
      /// </summary>
      private BelletorOutlookNameSpace _namespace;

      /// <summary>
      /// Retry count for getting explorers.
      /// </summary>
      private int _getExplorersRetryCount;

      /// <summary>
      /// The last find result of the explorers.
      /// </summary>
      private int _getExplorersLastRetryCount = 0;

      #region Events

      /// <summary>
      /// Fired when outlook quits.
      /// </summary>
      public event EventHandler Expired;

      /// <summary>
      /// Fired when the instance is released
      /// </summary>
      public event EventHandler Released;

      #endregion

      /// <summary>
      /// Initializes a new instance of the <see cref="OutlookAppSession"/> class.
      /// </summary>
      public OutlookAppSession()
      {
        _application = CreateOutlookApplication();
        // Quit is hooked before the namespace logon, so a quit during logon still raises Expired.
        _application.Quit += ApplicationQuit;
        _namespace = _application.GetNamespace(Strings.ReadString(157568));
        _namespace.Logon();
      }

      #region Properties

      /// <inheritdoc/>
      public string Version
      {
        get
        {
          return _application.Version;
        }
      }

      /// <inheritdoc/>
      public BelletorOutlookFolders Folders
      {
        get
        {
          return _namespace.Folders;
        }
      }

      /// <inheritdoc/>
      public bool HasExplorer
      {
        get
        {
          // A failing COM call is reported as having no explorer instead of surfacing to callers.
          try
          {
            return ExplorerCount > 0;
          }
          catch
          {
            return false;
          }
        }
      }
      #endregion

      /// <inheritdoc/>
      public BelletorOutlookFolder GetDefaultFolder(BelletorOutlookDefaultFolderType folderType)
      {
        return _namespace.GetDefaultFolder(folderType);
      }

      /// <summary>
      /// Creates and returns an outlook application object
      /// </summary>
      /// <returns>The newly created application.</returns>
      /// <exception cref="AccountMismatchException">Fires AccountMismatchException when profile mismatch is detected</exception>
      private BelletorOutlookApplication CreateOutlookApplication()
      {
        try
        {
          BelletorOutlookApplication outlookApplication = BelletorOutlookFactory.GetInstance(null).CreateApplication();
          if (outlookApplication == null)
          {
            throw new OutlookConnectionFailureException();
          }

          return outlookApplication;
        }
        catch (AccountMismatchException)
        {
          // Rethrown as is, so the catch-all below does not turn a known mismatch into a generic
          // connection failure.
          throw;
        }
        catch (Exception rethrow)
        {
          Trace.Instance.TraceWarning(rethrow);

          // Outlook reports a profile mismatch only through its message text. This match maps it
          // to AccountMismatchException.
          if (rethrow.Message.Contains("no longer available in the primary session"))
          {
            throw new AccountMismatchException();
          }

          throw new OutlookConnectionFailureException();
        }
      }

      #region OutlookApp Members

      /// <summary>
      /// Increments the reference count.
      /// </summary>
      public void AddReference()
      {
        _referenceCount += 1;
      }

      /// <summary>
      /// Called when outlook quits
      /// </summary>
      /// <param name="sender">sender</param>
      /// <param name="e">event args</param>
      private void ApplicationQuit(object sender, EventArgs e)
      {
        // Handler exceptions are caught and reported here so they do not propagate back into
        // Outlook's Quit event.
        try
        {
          Expired?.Invoke(this, e);
        }
        catch (Exception v)
        {
          TrackHandledException(v, "Fensatix.Interact.Data.Outlook.OutlookAppMonitor.ApplicationThread", null);
          Trace.Instance.TraceError(v);
        }
      }

      /// <summary>
      /// Dispose of the object
      /// </summary>
      public void Dispose()
      {
        // Extra Dispose calls once the count is zero do nothing. Teardown is considered only when
        // a real reference is returned.
        if (_referenceCount > 0)
        {
          _referenceCount -= 1;
          FreeOutlookApplicationIfNecessary();
        }
      }

      /// <summary>
      /// Tears down this object once it is neither referenced nor kept alive
      /// </summary>
      private void FreeOutlookApplicationIfNecessary()
      {
        if (_referenceCount != 0)
        {
          return;
        }

        // A session the monitor keeps alive survives after every user has disposed it. Clearing
        // OutlookLoggedOn re-runs this check.
        if (_outlookIsLoggedOn)
        {
          return;
        }

        // Quit is unhooked first, so a later quit cannot raise Expired on a session that has
        // already let go of Outlook.
        _application.Quit -= ApplicationQuit;
        Release();
      }

      /// <inheritdoc/>
      public BelletorOutlookItem GetItemFromID(string entryId, string storeId)
      {
        return _namespace.GetItemFromID(entryId, storeId);
      }

      /// <inheritdoc/>
      public BelletorOutlookFolder GetFolderFromID(string entryId, string storeId)
      {
        return _namespace.GetFolderFromID(entryId, storeId);
      }

      #endregion

      /// <summary>
      /// Logged on state
      /// </summary>
      public bool OutlookIsLoggedOn
      {
        get
        {
          // Release nulls the application, so a released session always reads as logged off.
          if (_application == null)
          {
            return false;
          }

          try
          {
            _getExplorersRetryCount += 1;
            // Reading the explorer count is the real liveness probe. Any COM failure here is
            // reported as logged off rather than thrown.
            var count = ExplorerCount;
            if (count != _getExplorersLastRetryCount || _getExplorersRetryCount == 1)
            {
              Trace.Instance.WriteLine("Explorer count result: " + count);
              _getExplorersRetryCount = 0;
            }

            _getExplorersLastRetryCount = count;
          }
          catch (Exception x)
          {
            Trace.Instance.TraceInformation("Outlook is logged off because we were unable to determine details about outlook: " + x.Message, new object[0]);
            return false;
          }

          return true;
        }
      }

      /// <summary>
      /// Gets a value indicating the number of explorers.
      /// </summary>
      private int ExplorerCount
      {
        get
        {
          // The Explorers wrapper is disposed right after Count is read, so repeated probes do not
          // pile up COM references.
          using (BelletorOutlookExplorers outlookExplorers = _application.Explorers)
          {
            return outlookExplorers.Count;
          }
        }
      }

      /// <summary>
      /// Gets or sets a value indicating whether the monitor keeps this instance alive.
      /// </summary>
      public bool OutlookLoggedOn
      {
        get
        {
          return _outlookIsLoggedOn;
        }

        set
        {
          _outlookIsLoggedOn = value;
          FreeOutlookApplicationIfNecessary();
        }
      }

      /// <summary>
      /// Raises the released event and lets go of the outlook objects
      /// </summary>
      public void Release()
      {
        try
        {
          // Released is raised on a pool thread, so its handlers never run inside the caller's
          // lock or before the COM objects below are dropped.
          ThreadPoolWrapper.QueueUserWorkItem(RaiseReleased, Strings.ReadString(143106));
        }
        catch
        {
          // If the system is loading, "QueueUserWorkItem" will fail (since we can't create 
          // new threads when the system is loading).  We need to guard against that here.
        }

        try
        {
          _namespace?.Logoff();
        }
        catch (Exception e)
        {
          Trace.Instance.TraceError(e);
        }
        finally
        {
          // This runs even when Logoff throws, so the COM objects are always released and the
          // fields cleared.
          ComUtils.ReleaseRemoteObject(_namespace);
          _namespace = null;
          ComUtils.ReleaseRemoteObject(_application);
          _application = null;
        }
      }

      /// <summary>
      /// Fires the released event
      /// </summary>
      /// <param name="state">unused</param>
      private void RaiseReleased(object state)
      {
        Released?.Invoke(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Initializes static members of the <see cref="OutlookAppMonitor"/> class.
    /// </summary>
    static OutlookAppMonitor()
    {
      // Routes OutlookAccess logging into this process's trace once per process. It also arms the
      // one-time version log.
      c_shouldLogOutlookVersion = true;
      OutlookAccessLogger.Instance.Verbose = Trace.Instance.TraceVerbose;
      OutlookAccessLogger.Instance.Warn = Trace.Instance.TraceWarning;
      OutlookAccessLogger.Instance.Info = (o) => Trace.Instance.TraceInformation(o, new object[0]);
    }

    #region Private Fields

    /// <summary>
    /// The sync lock
    /// </summary>
    private readonly object _syncLock = new object();

    /// <summary>
    /// The singleton instance
    /// </summary>
    private static OutlookAppMonitor s_instance;

    /// <summary>
    /// The persistent outlook reference
    /// </summary>
    private OutlookAppSession _persistentOutlookReference;

    /// <summary>
    /// Timer that checks again for outlook after it has gone away
    /// </summary>
    private readonly ThreadingTimerWrapper _acquireApplicationTimer;

    /// <summary>
    /// Timer that waits for the outlook process to show up
    /// </summary>
    private readonly ThreadingTimerWrapper _healthCheckTimer;

    /// <summary>
    /// The recheck timer
    /// </summary>
    private readonly ThreadingTimerWrapper _recheckTimer;

    /// <summary>
    /// Timer that checks health of outlook
    /// </summary>
    private readonly ThreadingTimerWrapper _outlookCheckTimer;

    /// <summary>
    /// How many milliseconds to wait after outlook has quit to check for a new instance.
    /// </summary>
    private const int c_restartRecheckTimeoutMs = 5000;

    /// <summary>
    /// Delay between outlook checks
    /// </summary>
    private const int c_outlookDelayBetweenChecksMs = 30000;

    /// <summary>
    /// How long to keep checking for outlook app, if it isn't immediately present
    /// </summary>
    private const int c_acquireApplicationDelayMs = 5000;

    /// <summary>
    /// Whether or not we still have to log the outlook version this run
    /// </summary>
    private static bool c_shouldLogOutlookVersion;

    /// <summary>
    /// Whether a restart is pending and outlook has to be running before handing out an app
    /// </summary>
    private bool _checkPending;

    /// <summary>
    /// Whether the outlook app should be kept alive
    /// </summary>
    private bool _shouldPersist;

    /// <summary>
    /// Whether the outlook app should be kept alive for appointments
    /// </summary>
    private bool _shouldPersistForAppointments;

    /// <summary>
    /// Whether the outlook app should be kept alive for contacts
    /// </summary>
    private bool _shouldPersistForContacts;

    /// <summary>
    /// Whether outlook was released and we are waiting for it to come back
    /// </summary>
    private bool _outlookReleased;

    /// <summary>
    /// Whether the system asked us to shut down
    /// </summary>
    private bool _systemRequestedLogoff;

    /// <summary>
    /// Whether a sync install is in progress
    /// </summary>
    private bool _syncInstalling;

    /// <summary>
    /// Whether the next restart happens without prompting the user
    /// </summary>
    private bool _restartWithoutPrompt;

    #endregion

    /// <summary>
    /// Prevents a default instance of the <see cref="OutlookAppMonitor"/> class from being created.
    /// </summary>
    private OutlookAppMonitor()
    {
      // All timers start stopped (infinite due time). They are armed only by the flows below.
      _acquireApplicationTimer = new ThreadingTimerWrapper(AcquireApplicationTimerCallback, null, Timeout.Infinite, Timeout.Infinite, Strings.ReadString(143336));
      _healthCheckTimer = new ThreadingTimerWrapper(HealthCheckTimerCallback, null, Timeout.Infinite, Timeout.Infinite, Strings.ReadString(143385));
      _recheckTimer = new ThreadingTimerWrapper(RestartOutlookTimerCallback, null, Timeout.Infinite, Timeout.Infinite, Strings.ReadString(143444));
      _outlookCheckTimer = new ThreadingTimerWrapper(OutlookCheckTimerCallback, null, Timeout.Infinite, Timeout.Infinite, Strings.ReadString(143509));
    }

    /// <summary>
    /// Gets the singleton instance
    /// </summary>
    public static OutlookAppMonitor Instance
    {
      get
      {
        // Created lazily on first access and cached in the static field.
        OutlookAppMonitor instance = s_instance;
        if (instance == null)
        {
          instance = new OutlookAppMonitor();
          s_instance = instance;
        }

        return instance;
      }
    }

    /// <summary>
    /// Gets or sets the action that asks the user whether outlook should be restarted
    /// </summary>
    public Action<Func<bool>, Action<DialogResult>> PromptForOutlookRestart { private get; set; }

    /// <summary>
    /// Gets a value indicating whether outlook should be kept alive for appointments
    /// </summary>
    public bool ShouldPersistForAppointments
    {
      get
      {
        return _shouldPersistForAppointments;
      }

      set
      {
        _shouldPersistForAppointments = value;
        // Persistence is kept while either appointments or contacts need it. Only a change of the
        // combined value triggers work.
        ShouldPersist = _shouldPersistForAppointments || _shouldPersistForContacts;
      }
    }

    /// <summary>
    /// Gets a value indicating whether outlook should be kept alive for contacts
    /// </summary>
    public bool ShouldPersistForContacts
    {
      get
      {
        return _shouldPersistForContacts;
      }

      set
      {
        _shouldPersistForContacts = value;
        ShouldPersist = _shouldPersistForAppointments || _shouldPersistForContacts;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether outlook should be kept alive
    /// </summary>
    private bool ShouldPersist
    {
      get
      {
        return _shouldPersist;
      }

      set
      {
        if (_shouldPersist == value)
        {
          return;
        }

        _shouldPersist = value;
        // The update runs on a pool thread so the setter never blocks on _syncLock.
        ThreadPoolWrapper.QueueUserWorkItem(UpdatePersistenceCallback, Strings.ReadString(143106));
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether a sync install is in progress
    /// </summary>
    public bool SyncInstalling
    {
      private get
      {
        return _syncInstalling;
      }

      set
      {
        if (_syncInstalling == value)
        {
          return;
        }

        _syncInstalling = value;
        // Ending a sync install arms a one-time restart without asking the user.
        if (!_syncInstalling)
        {
          _restartWithoutPrompt = true;
        }
      }
    }

    /// <summary>
    /// Fired when a new outlook app was created
    /// </summary>
    public event EventHandler NewAppCreated;

    /// <summary>
    /// Fired when the outlook app was disposed
    /// </summary>
    public event EventHandler AppDisposed;

    /// <summary>
    /// Fired when the outlook app was restarted
    /// </summary>
    public event EventHandler AppRestarted;

    /// <summary>
    /// Fired when an account mismatch was detected
    /// </summary>
    public event EventHandler AccountMismatchDetected;

    /// <summary>
    /// Brings the outlook app in line with the persistence setting
    /// </summary>
    private void UpdatePersistence()
    {
      try
      {
        lock (_syncLock)
        {
          if (_shouldPersist)
          {
            // Creates a kept-alive session only when there is none that is both kept alive and
            // live.
            if (!OutlookLoggedOn && !OutlookAppNotDisposed)
            {
              AddOutlookPersistenceIfNecessary();
            }
          }

          // When persistence has been turned off, the keep-alive flag is dropped and Expired
          // unhooked. The session then tears itself down as soon as no reference is held.
          if (_shouldPersist || !OutlookLoggedOn)
          {
            return;
          }

          _persistentOutlookReference.OutlookLoggedOn = false;
          _persistentOutlookReference.Expired -= OutlookReleased;
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Work item that updates the persistence
    /// </summary>
    /// <param name="state">unused</param>
    private void UpdatePersistenceCallback(object state)
    {
      UpdatePersistence();
    }

    /// <summary>
    /// This method is called when we decide it is time to check for outlook again
    /// </summary>
    /// <param name="state">unused</param>
    private void AcquireApplicationTimerCallback(object state)
    {
      // While a sync install runs, no restart is attempted. The thread waits for Outlook to exit
      // again and re-arms this timer after another 5000 ms, repeating until the install ends.
      if (SyncInstalling)
      {
        CheckForRestartAfterOutlookExits(null);
        return;
      }

      OurTryOutlookRestarted();
    }

    /// <summary>
    /// Checks whether the outlook process is running and schedules the restart if it is
    /// </summary>
    /// <param name="state">unused</param>
    private void HealthCheckTimerCallback(object state)
    {
      lock (_syncLock)
      {
        if (!IsOutlookRunning())
        {
          return;
        }

        // The process poll stops as soon as Outlook is seen. The restart follows 5000 ms later
        // with _checkPending set, so no app is handed out unless Outlook is still running.
        _healthCheckTimer.Change(Timeout.Infinite, Timeout.Infinite);
        _checkPending = true;
        SetForSlowWaitForOutlook(c_restartRecheckTimeoutMs);
      }
    }

    /// <summary>
    /// Sleeps until we can see that outlook is gone
    /// </summary>
    private static void WaitForOutlookToExit()
    {
      while (IsOutlookRunning())
      {
        // Polls every 250 ms. This blocks the calling thread, so it runs from a pool work item or
        // a timer callback.
        Thread.Sleep(250);
      }
    }

    /// <summary>
    /// Stop this and release the outlook app if we are holding on
    /// </summary>
    ~OutlookAppMonitor()
    {
      try
      {
        if (OutlookAppNotDisposed)
        {
          _persistentOutlookReference.Release();
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Restarts outlook, asking the user first when a prompt is available
    /// </summary>
    private void OurTryOutlookRestarted()
    {
      lock (_syncLock)
      {
        _outlookReleased = false;
        // The prompt gets IsOutlookRunning to check the process itself, and
        // PromptForOutlookRestarted as its answer callback. _checkPending keeps
        // GetPersistentOutlookApp from creating a session while the answer is outstanding, unless
        // Outlook is running.
        if (PromptForOutlookRestart != null && !_restartWithoutPrompt)
        {
          _checkPending = true;
          PromptForOutlookRestart(IsOutlookRunning, PromptForOutlookRestarted);
          return;
        }

        // Cleared here, so skipping the prompt applies to one restart only.
        _restartWithoutPrompt = false;
        PromptForOutlookRestarted(DialogResult.Yes);
      }
    }

    /// <summary>
    /// Prompt outlook restarted
    /// </summary>
    /// <param name="outlookRestartResult">result</param>
    private void PromptForOutlookRestarted(DialogResult outlookRestartResult)
    {
      // Any answer other than Yes falls back to polling for the process every 5000 ms. A manually
      // started Outlook then leads into the restart.
      if (outlookRestartResult != DialogResult.Yes)
      {
        ShortenWaitToCheckForOutlook();
        return;
      }

      _checkPending = true;
      SetForSlowWaitForOutlook();
    }

    /// <summary>
    /// Schedules the attempt to restart outlook
    /// </summary>
    /// <param name="forceDelay">delay before the attempt in milliseconds</param>
    private void SetForSlowWaitForOutlook(uint forceDelay = 0)
    {
      // One-shot. The default delay of 0 fires the restart attempt at once.
      _recheckTimer.Change(forceDelay, Timeout.Infinite);
    }

    /// <summary>
    /// Attempts to restart outlook
    /// </summary>
    /// <param name="state">unused</param>
    private void RestartOutlookTimerCallback(object state)
    {
      try
      {
        AddOutlookPersistenceIfNecessary();
      }
      catch (OutlookConnectionFailureException ex)
      {
        // Connection failures retry every 2000 ms until one succeeds, raising
        // AccountMismatchDetected on each mismatching attempt.
        if (ex.IsAccountMismatch)
        {
          AccountMismatchDetected?.Invoke(this, EventArgs.Empty);
        }

        SetForSlowWaitForOutlook(2000);
        return;
      }

      AppRestarted?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Starts polling for the outlook process
    /// </summary>
    private void ShortenWaitToCheckForOutlook()
    {
      _healthCheckTimer.Change(c_acquireApplicationDelayMs, c_acquireApplicationDelayMs);
    }

    /// <summary>
    /// Determines if outlook is running
    /// </summary>
    /// <returns>true if the process is seen to be running</returns>
    private static bool IsOutlookRunning()
    {
      try
      {
        int sessionId = Process.GetCurrentProcess().SessionId;
        // Only processes in this process's session count, so another user's Outlook on the same
        // machine is ignored. Lookup errors count as not running.
        Process[] outlook = Process.GetProcessesByName(Strings.ReadString(143141)).Where(p => p.SessionId == sessionId).ToArray();
        return outlook.Length > 0;
      }
      catch (Exception e)
      {
        Trace.Instance.TraceError(e);
        return false;
      }
    }

    /// <summary>
    /// Does any shutdown, dispose any outlook applications that might be floating around.
    /// </summary>
    public void Dispose()
    {
      // Set before disposing, and never cleared. From now on no session is handed out or created.
      _systemRequestedLogoff = true;
      DisposeOutlookApp(true);
    }

    /// <summary>
    /// Dispose the outlook applications that might be floating around that we care about.
    /// </summary>
    /// <param name="releaseOutlook">Whether the outlook objects are released as well</param>
    private void DisposeOutlookApp(bool releaseOutlook = true)
    {
      lock (_syncLock)
      {
        if (_persistentOutlookReference == null)
        {
          return;
        }

        // The periodic check is stopped first so its callback does not act on a reference being
        // torn down.
        _outlookCheckTimer.Change(Timeout.Infinite, Timeout.Infinite);
        // Unhooked before Release, so the session's asynchronous Released event does not call back
        // into this method.
        _persistentOutlookReference.Released -= OutlookAppReleased;
        // Expired is only hooked while the session is kept alive, so it is only unhooked in that
        // state.
        if (_persistentOutlookReference.OutlookLoggedOn)
        {
          _persistentOutlookReference.Expired -= OutlookReleased;
        }

        if (releaseOutlook)
        {
          _persistentOutlookReference.Release();
        }

        _persistentOutlookReference = null;
        AppDisposed?.Invoke(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Called when the outlook app has released itself
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">event args</param>
    private void OutlookAppReleased(object sender, EventArgs e)
    {
      // The session has already released its COM objects, so only the monitor's pointer and timer
      // are dropped.
      DisposeOutlookApp(false);
    }

    /// <summary>
    /// Gets a value indicating whether the outlook app is kept alive.
    /// </summary>
    private bool OutlookLoggedOn
    {
      get
      {
        // True only when a live session is also flagged to be kept alive by the monitor.
        return OutlookAppNotDisposed && _persistentOutlookReference.OutlookLoggedOn;
      }
    }

    /// <summary>
    /// Gets a value indicating whether [outlook application not disposed].
    /// </summary>
    private bool OutlookAppNotDisposed
    {
      get
      {
        // All three must hold: a session object exists, its explorer query succeeds, and an
        // Outlook process is running in this user's session. A process left behind by another
        // session does not count.
        return _persistentOutlookReference != null && _persistentOutlookReference.OutlookIsLoggedOn && IsOutlookRunning();
      }
    }
    
    /// <summary>
    /// Gets a persistent instance of Outlook.
    /// Users must wrap the reference to the result in a using block to tell when they are done with it 
    /// or some of the instances are released.
    /// </summary>
    /// <returns>An OutlookApp object that wraps the outlook app instance we want to get.</returns>  
    public OutlookApp GetPersistentOutlookApp()
    {
      // Read without the lock. Returns null after a quit until the restart flow completes, and
      // permanently after Dispose.
      if (_outlookReleased || _systemRequestedLogoff)
      {
        return null;
      }

      lock (_syncLock)
      {
        // While a restart is pending, only hand out an app once outlook is running again
        if (_checkPending)
        {
          if (!IsOutlookRunning())
          {
            return null;
          }
        }

        // Outlook is running again at this point, so the pending restart no longer gates callers.
        _checkPending = false;

        // Handle cases where we know we have an instance
        if (OutlookAppNotDisposed)
        {
          if (_persistentOutlookReference.OutlookLoggedOn)
          {
            return _persistentOutlookReference;
          }

          // An existing live session that was not yet kept alive is promoted. From then on its
          // quit is watched.
          _persistentOutlookReference.OutlookLoggedOn = true;
          _persistentOutlookReference.Expired += OutlookReleased;
          return _persistentOutlookReference;
        }

        // A stale or dead session is released before a new one replaces it.
        DisposeOutlookApp(true);
        if (ShouldPersist)
        {
          AddOutlookPersistenceIfNecessary();
        }
        else
        {
          // Without persistence, the new session carries one reference and no keep-alive flag. It
          // tears itself down once that reference is disposed.
          _persistentOutlookReference = CreatePersistentOutlookReference();
        }

        return _persistentOutlookReference;
      }
    }

    /// <summary>
    /// Creates a new outlook app and keeps it alive.
    /// </summary>
    private void AddOutlookPersistenceIfNecessary()
    {
      lock (_syncLock)
      {
        // Sets the field to null when creation fails. Callers then see no session and no timer is
        // started.
        _persistentOutlookReference = CreatePersistentOutlookReference();
        if (_persistentOutlookReference == null)
        {
          return;
        }

        _persistentOutlookReference.OutlookLoggedOn = true;
        _persistentOutlookReference.Expired += OutlookReleased;
      }

      // Switch to usual timer and notify people
      _outlookCheckTimer.Change(c_outlookDelayBetweenChecksMs, c_outlookDelayBetweenChecksMs);
      NewAppCreated?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Instantiate and set up an object to hold our reference to outlook
    /// </summary>
    /// <returns>null is there is trouble, otherwise an app object to hold our reference</returns>
    private OutlookAppSession CreatePersistentOutlookReference()
    {
      if (_systemRequestedLogoff)
      {
        return null;
      }

      try
      {
        OutlookAppSession newOutlookApplication = new OutlookAppSession();
        // Lets the monitor drop its pointer when the session releases itself.
        newOutlookApplication.Released += OutlookAppReleased;
        // Starts the session at one reference, held by whoever receives it from
        // GetPersistentOutlookApp.
        newOutlookApplication.AddReference();
        LogOutlookVersion(newOutlookApplication);
        return newOutlookApplication;
      }
      catch (InvalidCastException ex)
      {
        // Only install-related cast failures are absorbed and reported to the user. Other cast
        // failures propagate.
        if (OutlookUtils.IsOutlookInstallIssueException(ex))
        {
          Trace.Instance.TraceWarning(ex);
          BaseFramework.NotifyOfOutlookInstallIssue();
          return null;
        }

        throw;
      }
      catch (OutlookConnectionFailureException v)
      {
        if (v.IsAccountMismatch)
        {
          AccountMismatchDetected?.Invoke(this, EventArgs.Empty);
        }

        // Rethrown after signalling, so callers such as RestartOutlookTimerCallback can schedule
        // their retry.
        throw;
      }
      catch (Exception exception)
      {
        // Any other failure yields null instead of an exception, so callers must handle a missing
        // session.
        Trace.Instance.TraceError(exception);
        return null;
      }
    }
    
    /// <summary>
    /// Logs the outlook version once per run
    /// </summary>
    /// <param name="newOutlookApplication">The new outlook application.</param>
    private static void LogOutlookVersion(OutlookAppSession newOutlookApplication)
    {
      if (!c_shouldLogOutlookVersion)
      {
        return;
      }

      AnalyticsFactory.CreateOutlookAnalytics().LogOutlookVersion(newOutlookApplication.Version);
      // Cleared only after the version was logged. If logging throws, the next created session
      // tries again.
      c_shouldLogOutlookVersion = false;
    }

    /// <summary>
    /// Outlooks released.
    /// </summary>
    private void OutlookReleased()
    {
      OutlookReleased(this, EventArgs.Empty);
    }

    /// <summary>
    /// Outlooks released.
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">event args</param>
    private void OutlookReleased(object sender, EventArgs e)
    {
      lock (_syncLock)
      {
        // In a remote session a quit notification is only traced. The session stays referenced,
        // nothing is disposed and no restart is scheduled.
        if (RemoteSessionTestFailed)
        {
          Trace.Instance.TraceVerbose(Strings.ReadString(143156));
          return;
        }

        // Dispose first, then mark released so GetPersistentOutlookApp returns null. Waiting for
        // the process to exit runs on a pool thread so the lock is not held.
        DisposeOutlookApp(true);
        Trace.Instance.TraceInformation(Strings.ReadString(143277), new object[0]);
        _outlookReleased = true;
        ThreadPoolWrapper.QueueUserWorkItem(CheckForRestartAfterOutlookExits, Strings.ReadString(143106));
      }
    }

    /// <summary>
    /// Waits for outlook to exit, then checks for restart
    /// </summary>
    /// <param name="state">parameter not used</param>
    private void CheckForRestartAfterOutlookExits(object state)
    {
      WaitForOutlookToExit();
      // One-shot: the restart flow begins 5000 ms after the old process is gone.
      _acquireApplicationTimer.Change(c_acquireApplicationDelayMs, Timeout.Infinite);
    }

    /// <summary>
    /// Our periodic timer fired, check the health of outlook
    /// </summary>
    /// <param name="state">unused</param>
    private void OutlookCheckTimerCallback(object state)
    {
      try
      {
        CrashTestInstigator.PossiblyInstigateCrash(CrashTestLocation.OutlookHealthCheck);

        // Only a kept-alive session is watched. A failed probe or a missing process is handled
        // like a quit.
        if (_persistentOutlookReference != null && _persistentOutlookReference.OutlookLoggedOn)
        {
          if (!OutlookAppNotDisposed)
          {
            OutlookReleased();
          }
        }
      }
      finally
      {
        // Exception could keep us from scheduling retries
        _outlookCheckTimer.Change(c_outlookDelayBetweenChecksMs, c_outlookDelayBetweenChecksMs);
      }
    }

    /// <summary>
    /// Determines whether we run in a remote session
    /// </summary>
    /// <returns>true if this is a remote session</returns>
    private static bool RemoteSessionTestFailed
    {
      get
      {
        try
        {
          // A non-zero result for the remote-session metric means this process runs under Terminal
          // Services.
          return Convert.ToInt32(GetSystemMetrics(SystemMetric.RemoteSession)) != 0;
        }
        catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
        {
          // off Windows (Mono) there is no user32 to ask: not a remote session
          return false;
        }
      }
    }

    [DllImport("User32.dll")]
    private static extern int GetSystemMetrics(SystemMetric index);
  }
}
