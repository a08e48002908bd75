/*
 * Connects the program to a running Lync client and keeps presence in step in both directions.
 * Start reads the configuration flags, subscribes to configuration changes and starts a retry
 * timer whose ticks call RetrieveLyncClient until the client is signed in. Once it is signed in,
 * the contact's availability and activity changes are forwarded as AvailabilityChanged(true), and
 * SetAvailabilityTo and SetCustomActivityTo publish values back through an asynchronous Lync call.
 * The shared state lives in m_lyncClient and m_handlersInitialized; the state-change handler, the
 * configuration handler, Stop and TearDownPresenceSync attach or reset them. Reads return an
 * offline value, an empty string or an empty list when there is no connection or the read fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Timers;
using Fensatix.Analytics;
using Fensatix.Interact.Data;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Logic.Sync.ContactsModel;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Fensatix.Interact.Logic.Sync.Helpers;
using Fensatix.Interact.Logic.Threading;
using Fensatix.Interact.Threading;
using Fensatix.Utility;
using Microsoft.Lync.Model;


namespace Singletons
{
    internal class LyncAvailabilityAdapter
        : LyncClientAdapter
    {
        /// <summary>
        /// Interval in milliseconds, so RetrieveLyncClient is attempted every 10 seconds while the
        /// adapter runs. System.Timers.Timer raises Elapsed on a thread-pool thread.
        /// </summary>
        private const int c_retryTimerInterval = 10000;

        private LyncClient m_lyncClient;
        private readonly SyncConfigurationElement m_syncConfiguration;

        private bool m_isRunning;
        /// <summary>
        /// Last value read from SharedConfiguration.IsPresenceSyncSetEnabled. While it is false,
        /// inbound Lync changes are ignored. SharedConfiguration_ConfigurationChanged compares it
        /// with a fresh read to detect on/off transitions.
        /// </summary>
        private bool m_cameWithCookiesESU;
        /// <summary>
        /// Cached StartSignedIn value. IsSignedInToLync compares it with a fresh read to tell
        /// whether that setting changed.
        /// </summary>
        private bool m_tripSignedOut;
        private readonly Timer m_retryTimer;
        /// <summary>
        /// Cached IsPresenceSyncEnabled value. ExecutePublishTripSignedOut compares it with a fresh
        /// read before the configuration handler refreshes it.
        /// </summary>
        private bool m_presenceSyncEnabled;
        /// <summary>
        /// Shared result returned whenever availability cannot be read from a signed-in client.
        /// </summary>
        private static readonly LyncAvailabilityInfo s_lyncOfflineAvailability;

        /// <summary>
        /// True while ContactInformationChanged is subscribed on the self contact.
        /// PublishContactInformation refuses to publish while it is false.
        /// </summary>
        private bool m_handlersInitialized;

        public event AvailabilityInformationChangedEventHandler AvailabilityChanged;
        public event EventHandler ClientSignedIn;

        private SyncAnalytics m_SyncAnalytics;
        /// <summary>
        /// Static, so SetAnalytic is called once per process on the first successful attach, not
        /// once per adapter instance.
        /// </summary>
        private static bool s_fSyncAnalyticsFirstTime;

        private SyncAnalytics SyncAnalytics
        {
            // Created lazily on first access and then reused.
            get { return m_SyncAnalytics ?? (m_SyncAnalytics = SyncAnalytics.Create()); }
        }

        /// <summary>
        /// LCID of en-US. It selects which localized custom-activity string is returned and which
        /// language custom availability states are requested in.
        /// </summary>
        private readonly int m_uiLanguageHalLcid =
            CultureInfo.GetCultureInfoByIetfLanguageTag("en-US").LCID;

        public LyncAvailabilityAdapter(SyncConfigurationElement refSyncConfiguration)
        {
            this.m_syncConfiguration = refSyncConfiguration;
            this.m_retryTimer = new Timer(c_retryTimerInterval);
            this.m_retryTimer.Elapsed += this.RetryTimer_Elapsed;
        }

        static LyncAvailabilityAdapter()
        {
            s_lyncOfflineAvailability = LyncAvailabilityInfo.Presence(ContactAvailability.Offline, string.Empty);
            s_fSyncAnalyticsFirstTime = true;
        }

        public LyncAvailabilityInfo Availability
        {
            get { return this.CurrentAvailability(); }
        }

        public string CustomActivity
        {
            get { return this.CurrentCoversationActivity(); }
        }

        public IEnumerable<CustomLyncActivity> CustomActivities
        {
            get { return this.CurrentCustomActivities(); }
        }

        public bool IsConnected
        {
            // Used as the gate for reading presence and attaching handlers. A client that exists
            // but is not SignedIn counts as disconnected.
            get { return this.m_lyncClient != null && this.m_lyncClient.State == ClientState.SignedIn; }
        }

        public bool PresenceSyncEnabled
        {
            get { return this.m_presenceSyncEnabled; }
            private set { this.m_presenceSyncEnabled = value; }
        }

        public void Start()
        {
            // A second Start returns early, so the configuration handlers are never subscribed
            // twice.
            if (this.m_isRunning)
            {
                return;
            }

            this.m_isRunning = true;

            this.PresenceSyncEnabled = SharedConfiguration.IsPresenceSyncEnabled(this.m_syncConfiguration);

            this.m_cameWithCookiesESU = this.IsPresenceSyncSetEnabled();

            this.m_tripSignedOut = SharedConfiguration.StartSignedIn(this.m_syncConfiguration);

            // The element's own event and the static shared event both route to the same handler.
            // Stop removes both.
            this.m_syncConfiguration.ConfigurationChanged += this.SharedConfiguration_ConfigurationChanged;
            SharedConfiguration.SyncConfigurationChanged += this.SharedConfiguration_ConfigurationChanged;

            // The client is fetched immediately only when presence sync is set enabled. The timer
            // started below calls RetrieveLyncClient on each tick regardless of that flag.
            if (this.m_cameWithCookiesESU)
            {
                this.RetrieveLyncClientReport(false);
            }

            this.m_retryTimer.Start();
        }

        private bool IsPresenceSyncSetEnabled()
        {
            return SharedConfiguration.IsPresenceSyncSetEnabled();
        }

        public void Stop()
        {
            if (!this.m_isRunning)
            {
                return;
            }

            this.m_isRunning = false;

            this.m_syncConfiguration.ConfigurationChanged -= this.SharedConfiguration_ConfigurationChanged;
            SharedConfiguration.SyncConfigurationChanged -= this.SharedConfiguration_ConfigurationChanged;

            // The timer is stopped first so that ticks stop fetching a client while the current
            // one is being released.
            this.m_retryTimer.Stop();

            this.TripClientHandlers();

            this.TearDownPresenceSync();
        }

        private void RetryTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.RetrieveLyncClient();
        }

        /// <summary>
        /// Returns early when already signed in. If reading State throws, the contact handler is
        /// detached and retrieval continues. When a client was held before, a reconnect is logged
        /// and fRepeatCall is true, which suppresses ClientSignedIn.
        /// </summary>
        private void RetrieveLyncClient()
        {
            try
            {
                if (this.m_lyncClient != null &&
                    this.m_lyncClient.State == ClientState.SignedIn)
                {
                    return;
                }
            }
            catch (Exception)
            {
                this.TripClientHandlers();
            }

            if (this.m_lyncClient != null)
            {
                ReconnectActivity.LogReconnect(CrossProcess.Core);
            }

            this.RetrieveLyncClientReport(this.m_lyncClient != null);
        }

        private void RetrieveLyncClientReport(bool fRepeatCall = false)
        {
            // If there is no usable client, the reference is cleared so that IsConnected is false
            // and the next tick tries again.
            this.m_lyncClient = LyncClient.GetClient();

            if (this.m_lyncClient == null || this.m_lyncClient.Capabilities == LyncClientCapabilityTypes.Invalid)
            {
                this.m_lyncClient = null;
                return;
            }
            else
            {
                ConfigureClientState(fRepeatCall);
            }
        }

        private void ConfigureClientState(bool fRepeatCall)
        {
            // Removing before adding means repeated calls on the same client object leave exactly
            // one StateChanged subscription.
            this.m_lyncClient.StateChanged -= this.Client_StateChanged;
            this.m_lyncClient.StateChanged += this.Client_StateChanged;
            LoggerSettings.Trace(Trace.Instance, "Lync client state change handlers attached");

            // If the client is not signed in yet, Client_StateChanged attaches the handlers later,
            // when it reaches SignedIn.
            if (this.IsConnected)
            {
                this.AttachHandlers(fRepeatCall);
            }
        }

        private void AttachHandlers(bool fRepeatCall = false)
        {
            this.StartupSelfHandlers();

            LoggerSettings.Trace(Trace.Instance, "Lync client handlers successfully attached");

            // ClientSignedIn is raised for a first attach or a state-change attach, but not for a
            // retry that found a previously held client.
            if (!fRepeatCall)
            {
                this.ClientSignedIn?.Invoke(this, EventArgs.Empty);
            }

            if (s_fSyncAnalyticsFirstTime)
            {
                Fensatix.Launcher.LauncherConfig.SetAnalytic(this.SyncAnalytics);
                s_fSyncAnalyticsFirstTime = false;
            }
        }

        private void StartupSelfHandlers()
        {
            this.m_lyncClient.Self.Contact.ContactInformationChanged += this.LyncClient_ContactInformationChanged;
            this.m_handlersInitialized = true;
        }

        private void TripClientHandlers()
        {
            // The unsubscribe happens only while connected, and exceptions from a dead client are
            // swallowed. The flag is cleared in every case, which blocks publishing until the
            // handlers are reattached.
            try
            {
                if (this.IsConnected)
                {
                    this.m_lyncClient.Self.Contact.ContactInformationChanged -= this.LyncClient_ContactInformationChanged;
                }
            }
            catch (Exception)
            {
            }
            this.m_handlersInitialized = false;
        }

        private void LyncClient_ContactInformationChanged(object sender, ContactInformationChangedEventArgs e)
        {
            try
            {
                CrashTest.Start(CrashTestLocation.PresenceChangeFromLync);

                if (!this.m_cameWithCookiesESU)
                {
                    return;
                }

                // Because && binds tighter than ||, the last two lines mean that neither
                // Availability nor ActivityId is in the changed set, so other contact changes are
                // dropped.
                if (this.AvailabilityChanged == null ||
                    e?.ChangedContactInformation == null ||
                    !e.ChangedContactInformation.Contains(ContactInformationType.Availability) &&
                    !e.ChangedContactInformation.Contains(ContactInformationType.ActivityId))
                {
                    return;
                }
                
                LoggerSettings.Trace(Trace.Instance, "inbound by Lync");
                // True marks the change as coming from Lync; the configuration handler raises the
                // same event with false.
                this.AvailabilityChanged(true);
            }
            catch (Exception ex)
            {
                AssertSection.LogException(ex, "LyncRecoveryActivity", null);

                ErrorLog.Log(Trace.Instance, ex);
            }
        }

        private void Client_StateChanged(object sender, ClientStateChangedEventArgs e)
        {
            try
            {
                // A transition to SignedIn attaches the handlers and raises ClientSignedIn. Any
                // other state takes the reconnect path. Exceptions are logged and not rethrown.
                if (this.IsConnected)
                {
                    this.AttachHandlers(false);
                }
                else
                {
                    this.HandleClientStateChanged();
                }
            }
            catch (Exception ex)
            {
                AssertSection.LogException(ex, "LyncRecoveryActivity", null);

                ErrorLog.Log(Trace.Instance, ex);
            }
        }

        private void HandleClientStateChanged()
        {
            // The timer is paused around the immediate reconnect attempt. Start then restarts the
            // full 10-second countdown.
            this.m_retryTimer.Stop();
            LoggerSettings.Trace(Trace.Instance, "connection to Lync dropped. Reconnecting");
            if (this.m_handlersInitialized)
            {
                this.TripClientHandlers();
            }
            this.RetrieveLyncClient();
            this.m_retryTimer.Start();
        }

        private void SharedConfiguration_ConfigurationChanged(object sender, EventArgs e)
        {
            // Order matters here. Fresh configuration values are compared with
            // m_cameWithCookiesESU, m_tripSignedOut and PresenceSyncEnabled before those are
            // refreshed at the end. Refreshing any of them earlier would make every comparison
            // equal, so no transition would be seen.
            bool presenceUpdated = false;

            if (this.IsPresenceSyncSetEnabled())
            {
                // Off-to-on transition: fetch and configure the client now instead of waiting for
                // a tick.
                if (!this.m_cameWithCookiesESU)
                {
                    this.RetrieveLyncClientReport(false);
                }
            }
            else
            {
                // On-to-off transition: drop the client and its handlers.
                if (this.m_cameWithCookiesESU)
                {
                    this.TearDownPresenceSync();
                }
            }

            this.m_cameWithCookiesESU = this.IsPresenceSyncSetEnabled();

            if (this.IsConnected)
            {
                if (!this.m_handlersInitialized)
                {
                    this.StartupSelfHandlers();
                }

                // True tells subscribers, through AvailabilityChanged(false) below, that presence
                // should be republished.
                presenceUpdated = this.PublishTripSignedOut();
            }
            else if (this.m_handlersInitialized)
            {
                this.TripClientHandlers();
            }

            this.m_tripSignedOut = SharedConfiguration.StartSignedIn(this.m_syncConfiguration);

            this.PresenceSyncEnabled = SharedConfiguration.IsPresenceSyncEnabled(this.m_syncConfiguration);

            if (this.AvailabilityChanged != null && presenceUpdated)
            {
                this.AvailabilityChanged(false);
            }
        }

        /// <summary>
        /// Returns true when the StartSignedIn change calls for republishing; otherwise it defers
        /// to the presence-sync check. Example: StartSignedIn goes from false to true and
        /// IsSignedOutAllowed is false, so IsSignedInToLync returns true and so does this method.
        /// </summary>
        private bool PublishTripSignedOut()
        {
            if (!this.IsSignedInToLync())
            {
                return this.ExecutePublishTripSignedOut();
            }

            return true;
        }

        private bool IsSignedInToLync()
        {
            // An unchanged setting means no republish. A change to true republishes unless
            // signed-out is allowed. A change to false always republishes.
            if (this.m_tripSignedOut == SharedConfiguration.StartSignedIn(this.m_syncConfiguration))
            {
                return false;
            }

            if (SharedConfiguration.StartSignedIn(this.m_syncConfiguration))
            {
                return !SharedConfiguration.IsSignedOutAllowed(this.m_syncConfiguration);
            }
            else
            {
                return true;
            }
        }

        private bool ExecutePublishTripSignedOut()
        {
            // The same pattern for presence sync. Unchanged gives false, turned off gives true,
            // and turned on gives true unless StartPresenceBlank is set.
            if (this.PresenceSyncEnabled == SharedConfiguration.IsPresenceSyncEnabled(this.m_syncConfiguration))
            {
                return false;
            }

            if (SharedConfiguration.IsPresenceSyncEnabled(this.m_syncConfiguration))
            {
                return !SharedConfiguration.StartPresenceBlank(this.m_syncConfiguration);
            }
            else
            {
                return true;
            }
        }

        private void TearDownPresenceSync()
        {
            // Does nothing without a client. Otherwise it detaches both handlers and clears the
            // reference so that IsConnected is false. The retry timer is left as it is.
            if (this.m_lyncClient == null)
            {
                return;
            }

            this.TripClientHandlers();
            this.m_lyncClient.StateChanged -= this.Client_StateChanged;
            this.m_lyncClient = null;

            this.m_handlersInitialized = false;
        }

        private LyncAvailabilityInfo CurrentAvailability()
        {
            if (!this.IsConnected)
            {
                return LyncAvailabilityAdapter.s_lyncOfflineAvailability;
            }

            try
            {
                // Both values come from the self contact as objects and are cast. Any failure,
                // including a bad cast, yields the offline value.
                var activity = (string)this.m_lyncClient.Self.Contact.GetContactInformation(ContactInformationType.ActivityId);

                return LyncAvailabilityInfo.Presence(
                    (ContactAvailability)this.m_lyncClient.Self.Contact.GetContactInformation(ContactInformationType.Availability),
                    activity);
            }
            catch (Exception)
            {
                LogAssertActivity.LogError(CrossProcess.Core, "Couldn't read current availability");
                return s_lyncOfflineAvailability;
            }
        }

        private string CurrentCoversationActivity()
        {
            try
            {
                // If m_lyncClient is null, the NullReferenceException is caught by the bare catch.
                // Cast is lazy, so a non-LocaleString element throws inside FirstOrDefault, which
                // is still within the try.
                var travelActivities =
                    (List<object>)this.m_lyncClient.Self?.Contact?.GetContactInformation(ContactInformationType.CustomActivity);
                var travelLocales = travelActivities?.Cast<LocaleString>();

                if (travelLocales != null)
                {
                    var uiLanguages = travelLocales
                        .Where(this.MatchesLocaleIdFilter)
                        .Select(activity => activity.Value);
                    // Returns null, not an empty string, when no entry matches the en-US LCID.
                    return uiLanguages.FirstOrDefault();
                }
            }
            catch
            {
            }

            // Reached only when the list is null or the read threw.
            ErrorLog.Log(CrossProcess.Core, "Couldn't read current Lync conversation activity");

            return string.Empty;
        }

        private IEnumerable<CustomLyncActivity> CurrentCustomActivities()
        {
            if (!this.IsConnected)
            {
                return new List<CustomLyncActivity>();
            }

            try
            {               
                var customActivities = this.m_lyncClient.Self.GetPublishableCustomAvailabilityStates(this.m_uiLanguageHalLcid);
                // ToList forces the conversion inside the try, so conversion errors are caught
                // here too.
                return customActivities.Select(LyncAdapterFactory.ConvertFrom).ToList();
            }
            catch (Exception)
            {
                ErrorLog.Log(CrossProcess.Core, "Failed to retrieve the list of contact activities");
                return new List<CustomLyncActivity>();
            }
        }

        public bool SetAvailabilityTo(LyncAvailabilityInfo availability, Action callback)
        {
            // Availability is published as its int value together with the activity details.
            var dataToPublish = new Dictionary<PublishableContactInformationType, object>
                                {
                                    { PublishableContactInformationType.Availability, (int)availability.AvailabilityId },
                                    { PublishableContactInformationType.ActivityId, availability.Details }
                                };

            LoggerSettings.Trace(Trace.Instance, "Lync user activity codes? ==> " + availability);

            return this.PublishContactInformation(dataToPublish, callback);
        }

        private bool PublishContactInformation(Dictionary<PublishableContactInformationType, object> contactInformation,
                                               Action callback)
        {
            // Publishing requires attached handlers. Without them, a connection failure is logged
            // and false is returned.
            if (!this.m_handlersInitialized)
            {
                ConnectionFailureActivity.LogFailure(CrossProcess.Core);
                return false;
            }

            try
            {
                LoggerSettings.Trace(Trace.Instance, "Publish Lync contact information BaseAction");

                // The call is asynchronous: true means the publish was started, not that it
                // finished. The caller's callback runs from PublishCallback.
                m_lyncClient.Self.BeginPublishContactInformation (
                    contactInformation,
                    s_callback =>    this.PublishCallback (s_callback, callback),
                    state: null);

                return true;
            }
            catch (LyncClientException )
            {
                LogAssertActivity.LogError(CrossProcess.Core, "unable to provide lync presence update.");
                // The client is dropped, so the next tick finds m_lyncClient null, calls
                // RetrieveLyncClientReport(false), and raises ClientSignedIn again once signed in.
                this.TearDownPresenceSync();
                this.TripClientHandlers();
                return false;
            }
        }

        private void PublishCallback (IAsyncResult result, Action callback)
        {
            LoggerSettings.Trace(Trace.Instance, "Publish callback - BEGIN");

            // Copying the field means the null check and EndPublishContactInformation use the same
            // reference even if TearDownPresenceSync clears the field meanwhile.
            LyncClient lyncClient = m_lyncClient;

            if (lyncClient != null)
            {
                lyncClient.Self?.EndPublishContactInformation(result);
            }

            LoggerSettings.Trace(Trace.Instance, "Publish callback - ENDING");

            // Runs even when no client remained to end the call. An exception thrown by
            // EndPublishContactInformation skips it.
            callback();
        }

        public bool SetCustomActivityTo(int customId, Action callback)
        {
            // Publishes only the custom activity id; availability is left unchanged.
            var dataToPublish = new Dictionary<PublishableContactInformationType, object>
                                {
                                    { PublishableContactInformationType.CustomActivityId, customId }
                                };

            LoggerSettings.Trace(Trace.Instance, "Lync user activity codes? ==> " + customId);

            return this.PublishContactInformation(dataToPublish, callback);
        }

        private bool MatchesLocaleIdFilter(LocaleString localeString)
        {
            return localeString.LocaleId == this.m_uiLanguageHalLcid;
        }
    }
}
