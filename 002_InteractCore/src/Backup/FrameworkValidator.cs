/*
 * Runs the startup phases against the server singleton: connecting and logging in, checking
 * licenses, and checking compatibility and upgrades. Before each compatibility or upgrade check,
 * updateServerInfo loads the server's version, MAC and user GUID into a CompatibilityChecker. A
 * successful check that finds an upgrade copies the checker's credentials and update URL into the
 * Updater, so Updater must be assigned before then. Advertising changes raised by the checker are
 * cached here and passed on to subscribers through a lock-free event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Fensatix.Interact.Validation
{
	using Fensatix.Interact.Data;
	using Fensatix.Interact.UI.Framework;
	using System.Linq;
  using System.Timers;
  using Fensatix.Interact.Server;
  using Fensatix.Interact.Updater;

  public partial class FrameworkValidator
	{
    #region Events
    public event AppEventHandler AppUpdate ;
    #endregion

		#region Members
    bool isInstall = false ;
		Fensatix.Interact.Data.ServerLoginInfo loginInfo = null;
    Version _newestVersion;
    EventHandler<string> advertisingChanged;
    AppUpdater _updater ;
    private object lockObject = new object ( );
    #endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public FrameworkValidator()
		{
      Checker = new CompatibilityChecker();
      Checker.AdvertisingChanged += Checker_AdvertisingChanged;
		}
		#endregion

    #region Properties
    /// <summary>
    /// Indicator of install or upgrade
    /// </summary>
    public bool IsInstall { get { return isInstall; } set { isInstall = value; } }
    /// <summary>
    /// object to handle compatibility checking
    /// </summary>
    CompatibilityChecker Checker { get; set; }
    /// <summary>
    /// Raw Login information. 
    /// </summary>
    /// <notes>
    /// if this FV is being used for software update only 
    /// this will be null
    /// </notes>
    public Fensatix.Interact.Data.ServerLoginInfo LogonInfo { get { return loginInfo; } set { loginInfo = value; } }

    public Version NewestVersionAvail { get { return _newestVersion; } set { _newestVersion = value; } }

    internal string Advertising { get; private set; }
    /// <summary>
    /// Event URL for advertising bar changes
    /// </summary>
    public event EventHandler<string> AdvertisingChanged
    {
      // Lock-free add: combine the new handler with a snapshot of the field, then publish it with
      // CompareExchange only if the field still holds that snapshot. If another thread changed the
      // field first, the returned value differs and the loop retries with it.
      add
      {
        EventHandler<string> prevHandler;
        EventHandler<string> newHandler = advertisingChanged;
        do
        {
          prevHandler = newHandler;
          EventHandler<string> combinedHandler = (EventHandler<string> )Delegate.Combine(prevHandler, value);
          newHandler = System.Threading.Interlocked.CompareExchange(ref advertisingChanged, combinedHandler, prevHandler);
        } while ( newHandler != prevHandler );
      }
      // Same retry loop as add but uses Delegate.Remove; removing a handler that is not subscribed
      // leaves the list unchanged.
      remove
      {
        EventHandler<string> prevHandler;
        EventHandler<string> newHandler = advertisingChanged;
        do
        {
          prevHandler = newHandler;
          EventHandler<string> combinedHandler = (EventHandler<string> )Delegate.Remove(prevHandler, value);
          newHandler = System.Threading.Interlocked.CompareExchange(ref advertisingChanged, combinedHandler, prevHandler);
        } while ( newHandler != prevHandler );
      }
    }
    /// <summary>
    /// object to handle the software update steps
    /// </summary>
    public AppUpdater Updater 
    {
      // Only this class reads the updater; it writes Credentials and UpdateUrl into it when an
      // upgrade is found.
      private get
      {
        return _updater ;
      }
      set
      {
        _updater = value ;
      }
    }
    #endregion

		void Checker_AdvertisingChanged(object sender, string e)
		{
			Advertising = e;

			// A local copy keeps a concurrent remove between the null check and the call from
			// clearing the handler.
			EventHandler<string> handler = advertisingChanged;
			if ( handler != null )
			{
				handler(this, e);
			}
		}

		#region Public Methods
		/// <summary>
		/// Do the server connection phase of initialization
		/// </summary>
		/// <param name="progress">Status Information</param>
		/// <returns>Updated status information</returns>
		public ProgressIndicator serverConnectPhase(ProgressIndicator progress)
		{
			FensatixServer server = FensatixServerImpl.Instance;

			if ( server != null )
			{
				// The server is initialized with the current LogonInfo, and LogonInfo is then
				// replaced by the server's login, which updateServerInfo later reads.
				progress.Results = server.Initialize(this.LogonInfo);

				this.LogonInfo = server.Login;
			}
			else
			{
				Fensatix.Utility.Trace.Instance.TraceVerbose(LocRM.GetString("TraceVerboseNullServer"));
				// Code writes through to progress.Results.ErrorCode, so the failure shows up in
				// the returned results.
				progress.Code = ErrorCode.SERVER_CONNECTION_FAIL;
			}

			return progress;
		}

		/// <summary>
		/// Do the calculation of the current phase
		/// </summary>
		/// <returns>Progress indicator of the current progress</returns>
		public ProgressIndicator LicenseCheckPhase()
		{
			return new ProgressIndicator(CurrentPhase.LICENSE) { Results = Fensatix.Interact.Server.FensatixServerImpl.Instance.CheckLicenses() };
		}
		/// <summary>
		/// Do the software compatibility checks
		/// </summary>
		/// <returns>Progress indicator of the current progress</returns>
		public ProgressIndicator CompatibilityPhase()
		{
			Fensatix.Utility.Trace tr = Fensatix.Utility.Trace.Instance;

			ProgressIndicator progress = new ProgressIndicator(CurrentPhase.COMPATIBILITY);

			FensatixServer server = FensatixServerImpl.Instance;

			if ( server != null )
			{
				Results results = null;
        updateServerInfo(server);
				results = Checker.CheckCompatibility();

				switch ( results.ErrorCode )
				{
					// Semi-compatible overall, so each license is checked in turn. The first
					// result that is not SEMI_COMPAT goes into progress and ends the loop. For
					// example, with licenses A, B and C, if A gives SEMI_COMPAT and B gives
					// something else, B's result is kept and C is skipped. If every license stays
					// SEMI_COMPAT, progress keeps its initial Results.
					case ErrorCode.SEMI_COMPAT:
						foreach ( Fensatix.Interact.Server.ServerLicense license in server.Licenses )
						{
							Fensatix.Interact.Data.LicenseIdentifier li = new Fensatix.Interact.Data.LicenseIdentifier(license.LicenseType, license.GUID);
							results = Checker.CheckCompatibility(li);

							if ( results.ErrorCode != ErrorCode.SEMI_COMPAT )
							{
								progress.Results = results;
								tr.TraceVerbose(String.Format(LocRM.GetString("TraceVerboseResults"), results.ErrorCode.ToString()));
								// This exits only the foreach; the case's own break follows.
								break;
							}
						}
						break;

					default:
						progress.Results = results;
						tr.TraceVerbose(String.Format(LocRM.GetString("TraceVerboseResults"), results.ErrorCode.ToString()));
						break;
				}

				// This tests the local results, which can differ from progress.Results when every
				// license stays SEMI_COMPAT.
				if ( results.Success )
				{
          // The newest version is reset so that NewestVersion, read afterwards, reflects this
          // check.
          Checker.ResetNewestVersion();
          if ( Checker.CheckForUpgrades(FensatixServerImpl.Instance.Licenses.Select(x => new LicenseIdentifier(x.LicenseType, x.GUID)).ToList()) )
          {//set up for update
            Updater.Credentials = Checker.Credentials;
            Updater.UpdateUrl = Checker.UpdateUrl;
          }
					// These are copied whether or not an upgrade was found.
					NewestVersionAvail = Checker.NewestVersion;
					// Setting the value here does not raise AdvertisingChanged; only the checker's
					// event does.
					Advertising = Checker.Advertising;
				}
			}
			else
			{
				tr.TraceVerbose(LocRM.GetString("TraceVerboseNullServer"));
				progress.Code = ErrorCode.SERVER_CONNECTION_FAIL;
			}

			return progress;
		}

    /// <summary>
    /// Checks if an upgrade exists and
    /// sets up the Updater object to update
    /// </summary>
    /// <returns>true if an update is available</returns>
    public bool CheckForUpdate(object sender, EventArgs e)
    {
      bool updateAvailable = false ;
      Fensatix.Utility.Trace tr = Fensatix.Utility.Trace.Instance;
      tr.TraceStart();
      // The server licenses are turned into identifiers for the upgrade check.
      List<LicenseIdentifier> licenses = FensatixServerImpl.Instance.Licenses.Select(x => new LicenseIdentifier(x.LicenseType, x.GUID)).ToList();

      updateServerInfo( FensatixServerImpl.Instance );
      Checker.ResetNewestVersion();
      if ( Checker.CheckForUpgrades(licenses) )
      {
        updateAvailable = true;
        Updater.Credentials = Checker.Credentials;
        Updater.UpdateUrl = Checker.UpdateUrl;
        // Unlike CompatibilityPhase, NewestVersionAvail changes only when an upgrade is found.
        NewestVersionAvail = Checker.NewestVersion;
      }
      tr.TraceStop(String.Format(LocRM.GetString("TraceStopUpgradeCheckResult"), updateAvailable));
      return updateAvailable;
    }

    void updateServerInfo(FensatixServer server)
    {
      Checker.ServerVersion = server.ServerVersion;
      Checker.MAC = server.MAC;
      // The GUID comes from configuration keyed by the server MAC and the current LogonInfo.
      Checker.InteractGuid = Configuration.Instance.EnsureUserLoginNode(server.MAC, LogonInfo);
    }
		#endregion
	}
}
