using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Utility;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Core of the contacts manager: the datasources, the proxy groups, the worker threads, the
    /// state flags and the events the other parts of the class use.
    /// </summary>
    public partial class ContactsMgr : UserSource, ContactInfoSource, ContactImporterExporter
    {
        #region fields

        private readonly object syncLock = new object();
        private readonly ContactDatasourceFactory _datasourceFactory;
        private readonly ContactsConfigElement configElement;
        private readonly ContactMouseEvents _mouseEvents;
        private readonly ContactActivityTracker activityTracker = new ContactActivityTracker();

        private DatabaseContactDatasource databaseSource;
        private ServerContactDatasource serverSource;
        private LegacyContactDatasourceImpl legacySource;
        private OutlookContactDatasource outlookDatasource;

        private readonly ContactControlCollection userProxies;
        private readonly ContactControlCollection databaseProxies;
        private readonly ContactControlCollection fensatixProxies;

        private readonly ContactsWorker refreshTrigger;
        private readonly ContactsWorker importTrigger;
        private readonly ContactsWorker outlookSyncTrigger;
        private readonly ContactsWorker outlookSyncThread;
        private readonly ContactsWorker accountWorkQueue;
        private readonly ContactsWorker sourceWorkQueue;
        private readonly ContactsWorker executionThread;
        private readonly ThreadingTimerWrapper refreshTimer;
        private readonly ManualResetEvent contactsLoaded = new ManualResetEvent(false);

        private readonly EventHandler<ContactControlProxy> contactControlHandler;
        private ContactSourceAccountProvider accountProvider;

        private bool isCompatibilityMode;
        private bool hasPendingChanges;
        private bool isPendingRefresh;
        private bool isLoaded;
        private volatile bool isReloading;
        private bool isSyncRegistered;
        private bool syncEnabled = true;
        private bool _syncWithOutlook;
        private bool? _supportsContacts2;
        private bool? _supportsEnhancedContacts;

        private int outlookLoadRunning;
        private volatile bool outlookLoadRequested;

        private bool ContactsChangedRaised;
        private bool ContactsRefreshedRaised;
        private bool ContactsSyncedRaised;

        /// <summary>Label used for the speed dial entries in the contact list.</summary>
        private const string SpeedDialTitle = "Speed Dial";

        #endregion fields

        #region construction

        public ContactsMgr(ContactDatasourceFactory datasourceFactory, ContactsConfigElement config, bool allowServerContacts, bool isManager)
        {
            _datasourceFactory = datasourceFactory ?? throw new ArgumentNullException(nameof(datasourceFactory));
            configElement = config;
            AllowServerContacts = allowServerContacts;
            IsManager = isManager;
            _mouseEvents = new ContactMouseEvents();

            userProxies = new ContactControlCollection(cd => CreatePersonalContactControl(cd));
            databaseProxies = new ContactControlCollection(cd => CreatePersonalContactControl(cd));
            fensatixProxies = new ContactControlCollection(cd => CreatePersonalContactControl(cd));

            contactControlHandler = OnContactControlFavoriteChanged;

            refreshTrigger = new ContactsWorker("ContactsRefresh", () => RefreshContactsLocked());
            importTrigger = new ContactsWorker("ContactsImport", RaiseContactsChanged);
            outlookSyncTrigger = new ContactsWorker("ContactsOutlookSync", DoSyncContactsFromOutlook, () => configElement?.OutlookSyncDelaySeconds ?? 0);
            outlookSyncThread = new ContactsWorker("ContactsOutlookPush", SyncOutlookContacts);
            accountWorkQueue = new ContactsWorker("ContactsAccounts", null);
            sourceWorkQueue = new ContactsWorker("ContactsSources", null);
            executionThread = new ContactsWorker("ContactsDatasource", null);
            refreshTimer = new ThreadingTimerWrapper(HandleOutlookChanged, null, Timeout.Infinite, Timeout.Infinite, "ContactsRefreshTimer");

            outlookDatasource = _datasourceFactory.CreateOutlookDatasource(config);
            legacySource = _datasourceFactory.CreateLegacyDatasource() as LegacyContactDatasourceImpl;
            accountProvider = CreateAccountProvider();
        }

        #endregion construction

        #region events

        public event EventHandler ContactsChanged;
        public event EventHandler ContactsRefreshed;
        public event EventHandler ContactsSynced;
        public event EventHandler AccountSourcesReady;
        public event EventHandler UsersChanged;

        /// <summary>Raised when the server refuses a contact image change.</summary>
        public event EventHandler ContactImageChangeFailed;

        /// <summary>Raised when the server contact storage is full; the argument retries the operation.</summary>
        public event EventHandler<Action> ServerContactStorageFull;

        /// <summary>Raised when the system (user and extension) contacts are loaded.</summary>
        public event EventHandler SystemContactsLoaded
        {
            add { ContactsChanged += value; }
            remove { ContactsChanged -= value; }
        }

        /// <summary>Raised when the directory (server) contacts are loaded.</summary>
        public event EventHandler DirectoryContactsLoaded
        {
            add { ContactsSynced += value; }
            remove { ContactsSynced -= value; }
        }

        /// <summary>Raised when the personal (local and Outlook) contacts are loaded.</summary>
        public event EventHandler PersonalContactsLoaded
        {
            add { ContactsRefreshed += value; }
            remove { ContactsRefreshed -= value; }
        }

        /// <summary>Raised when any contact list changes.</summary>
        public event EventHandler ContactsUpdated
        {
            add { ContactsChanged += value; }
            remove { ContactsChanged -= value; }
        }

        private EventHandler contactsChanged => ContactsChanged;
        private EventHandler imageChangeFailedHandler => ContactImageChangeFailed;
        private EventHandler<Action> storageFullHandler => ServerContactStorageFull;

        #endregion events

        #region properties

        /// <summary>Whether the server contacts (shared directory) are used.</summary>
        public bool AllowServerContacts { get; }

        /// <summary>Whether this client manages the contacts on the server (else it keeps them in the local database).</summary>
        public bool IsManager { get; }

        /// <summary>The Outlook contacts datasource, null when Outlook contacts are not used.</summary>
        private OutlookContactDatasource OutlookSource => outlookDatasource;

        /// <summary>Whether Outlook contacts may be used at all.</summary>
        private bool OutlookEnabled => outlookDatasource != null && !outlookDatasource.OutlookAccessError;

        /// <summary>The source account provider handed to the contact settings.</summary>
        private ContactSourceAccountProvider SourceAccounts2 => accountProvider;

        /// <summary>The source accounts of the contacts, as the contact settings list them.</summary>
        public ContactSourceAccountProvider SourceAccountProvider => accountProvider;

        /// <summary>The mouse event router handed to every contact proxy.</summary>
        private ContactMouseEvents ProxyContext => _mouseEvents;

        /// <summary>The order in which first and last names are shown.</summary>
        public DisplayOrder DisplayOrder { get; private set; }

        public bool IsInitialized => isLoaded;
        public bool IsSystemContactsLoaded => ContactsChangedRaised;
        public bool IsDirectoryContactsLoaded => ContactsSyncedRaised;
        public bool IsPersonalContactsLoaded => ContactsRefreshedRaised;

        /// <summary>Whether the contact tiles are shown in their compact form.</summary>
        public bool CompactView { get; private set; }

        /// <summary>The current text filter (see <see cref="DoFilter"/>).</summary>
        public string FilterText { get; private set; } = string.Empty;

        /// <summary>The notification settings the user contact tiles are shown with.</summary>
        public NotificationConfigurationElement NotificationConfig { get; set; } = new NotificationConfigurationElement();

        /// <summary>The contact counts recorded in the analytics.</summary>
        private Fensatix.Analytics.ContactsAnalytics Analytics { get; } = new Fensatix.Analytics.ContactsAnalytics();

        /// <summary>The logged-in user.</summary>
        private User CurrentUser => GetLoggedInUser();

        /// <summary>The logged-in user, null before the log-on.</summary>
        private User User => GetLoggedInUser();

        /// <summary>Whether the phone system contacts are already in the local contacts database.</summary>
        private bool IsImportedData
        {
            get
            {
                List<string> stored = databaseSource.Contacts.Select(c => c.SourceGuid).ToList();
                return legacySource.LegacyContacts.All(legacy => stored.Contains(legacy.SourceGuid));
            }
        }

        #endregion properties

        #region UserSource

        public List<User> Users()
        {
            return userProxies.Contacts.Select(p => p.User).Where(u => u != null).Distinct().ToList();
        }

        public IEnumerator<User> GetEnumerator()
        {
            return Users().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void NotifyUsersChanged()
        {
            UsersChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion UserSource

        #region work queues

        /// <summary>
        /// Runs an operation on the datasources on the datasource thread, after any reload in progress.
        /// </summary>
        private void QueueDataSourceOperation(Action operation)
        {
            executionThread.Enqueue(() => WhenNotReloading(operation));
        }

        /// <summary>
        /// Runs the action once the contacts are not being reloaded.
        /// </summary>
        private void WhenNotReloading(Action action)
        {
            while (isReloading)
            {
                Thread.Sleep(50);
            }

            lock (syncLock)
            {
                action();
            }
        }

        /// <summary>Runs an action on the datasource thread, once the contacts are not being reloaded.</summary>
        internal void RunWithContacts(Action action)
        {
            QueueDataSourceOperation(action);
        }

        /// <summary>Runs an action on the account work queue.</summary>
        private void PerformAction(Action action)
        {
            accountWorkQueue.PerformAction(action);
        }

        /// <summary>Waits until every action queued on the worker ran, then stops it.</summary>
        private static void CreateAndWaitAction(ContactsWorker worker)
        {
            if (worker == null)
            {
                return;
            }

            using (var done = new ManualResetEvent(false))
            {
                worker.Enqueue(() => done.Set());
                done.WaitOne(5000);
            }

            worker.Dispose();
        }

        #endregion work queues

        #region helpers the other parts call

        private void LogActivity(ActivityType type)
        {
            switch (type)
            {
                case ActivityType.SyncStarted:
                    activityTracker.ContactsActivityStarted(ActivityType.DownloadingServerContacts);
                    break;
                case ActivityType.SyncCompleted:
                case ActivityType.SyncFailed:
                case ActivityType.SyncCancelled:
                    activityTracker.ContactsActivityEnded(ActivityType.DownloadingServerContacts);
                    break;
                default:
                    activityTracker.ContactsActivityStarted(type);
                    break;
            }
        }

        private bool IsOutlookSyncEnabled()
        {
            return outlookDatasource != null && AllowContactsAccess == true && !outlookDatasource.OutlookAccessError;
        }

        private bool IsOutlookDataAvailable()
        {
            return outlookDatasource != null && outlookDatasource.Ready;
        }

        private bool IsAccountAvailable(ReadonlySourceAccountData account)
        {
            return account != null && account.UseAsContactSource && (OutlookSource?.OutlookSourceAccounts.Any(a => a.Id == account.Id) ?? false);
        }

        /// <summary>Re-applies the user colours to the user contact tiles.</summary>
        private void UpdateUserColors()
        {
            foreach (var proxy in userProxies.Contacts)
            {
                proxy.RefreshContactControl();
            }
        }

        /// <summary>
        /// Gives an Outlook account the directory, caller id and search options stored for it,
        /// those of the local database first, else those of the server.
        /// </summary>
        private void RestoreAccountOptions(OutlookSourceAccountData account)
        {
            account.ShowInDirectory = GetAccountSetting(databaseSource, account) ?? (serverSource != null ? GetAccountSetting(serverSource, account) : null) ?? true;
            account.UseForCallerId = GetAccountOption(databaseSource, account) ?? (serverSource != null ? GetAccountOption(serverSource, account) : null) ?? true;
            account.IsSearchable = FindAccountFlag(databaseSource, account) ?? (serverSource != null ? FindAccountFlag(serverSource, account) : null) ?? true;
        }

        /// <summary>
        /// Reads an attribute of the logged-in user, kept with the user's own contact.
        /// </summary>
        private T GetUserAttribute<T>(string attribute)
        {
            User user = User;
            ReadonlyContactData contact = user == null ? null : legacySource?.LegacyContacts.FirstOrDefault(c => c.ContactUser != null && c.ContactUser.Number == user.Number);
            object value = null;
            if (contact != null && attribute == Fensatix.Interact.Core.DatabaseWorkOrders.NotifyOnParkAttribute)
            {
                value = contact.NotifyOnPark;
            }

            return value is T typed ? typed : default(T);
        }

        private MatchedContactInfo findMatchingInfoInContactsByUid(string contactUid)
        {
            return MatchUid(contactUid);
        }

        private void ResynchronizeNow()
        {
            refreshTrigger.Trigger();
        }

        private void OnContactControlFavoriteChanged(object sender, ContactControlProxy proxy)
        {
            ContactControlChanged?.Invoke(this, proxy);
        }

        private void InvokeOnContactControlCreated(object sender, EventArgs e)
        {
            var proxy = sender as ContactControlProxy;
            if (proxy != null)
            {
                ContactControlChanged?.Invoke(this, proxy);
            }
        }

        #endregion helpers the other parts call

        #region display members used by the contacts panel

        public List<ContactControlProxy> FilteredContacts(IReadOnlyDictionary<DisplayFilterType, bool> filters)
        {
            return GetFilteredList(filters).Where(MatchesFilterText).ToList();
        }

        public List<ContactControlProxy> FilteredContacts(IReadOnlyDictionary<DisplayFilterType, bool> filters, Phone.Phone phone)
        {
            return GetFilteredListForTransferOperation(filters, phone).Where(MatchesFilterText).ToList();
        }

        /// <summary>Keeps only the contacts whose name or numbers contain the filter text.</summary>
        public void DoFilter(string filterText)
        {
            FilterText = filterText ?? string.Empty;
            RaiseContactsChanged();
        }

        public void SetCompactView(bool compact)
        {
            if (CompactView == compact)
            {
                return;
            }

            CompactView = compact;
            RaiseContactsChanged();
        }

        private bool MatchesFilterText(ContactControlProxy proxy)
        {
            if (string.IsNullOrEmpty(FilterText))
            {
                return true;
            }

            return (proxy.SortKey ?? string.Empty).IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) >= 0
                   || (proxy.DisplayName ?? string.Empty).IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) >= 0
                   || proxy.Numbers.Any(n => (n ?? string.Empty).Contains(FilterText));
        }

        #endregion display members used by the contacts panel

        #region park notification members used by the parked calls

        /// <summary>Whether the user asked to be notified of calls parked on this extension.</summary>
        public bool AreYouInterestedInEntityParkedFor(string extension)
        {
            return IsParkNotifySystemExtension(extension) || IsParkNotifySystemUser(extension);
        }

        /// <summary>Whether the user asked to be notified of calls parked for this user.</summary>
        public bool AreYouInterestedInCallsParkedFor(string extension)
        {
            return IsParkNotifySystemUser(extension);
        }

        /// <summary>Whether the call is parked on a system extension of this phone system.</summary>
        public bool IsParkedForMySystem(string extension)
        {
            return IsSystemExtension(extension);
        }

        /// <summary>Whether the call is parked for a user of this phone system.</summary>
        public bool IsParkedForUser(string extension)
        {
            return IsSystemUser(extension);
        }

        #endregion park notification members used by the parked calls

        /// <summary>
        /// Runs the (re)load of the Outlook contacts of a contacts manager on the thread pool,
        /// one load at a time per manager.
        /// </summary>
        private static class ContactsLoaderTrampoline
        {
            public static void RunWork(ContactsMgr manager)
            {
                if (Interlocked.Exchange(ref manager.outlookLoadRunning, 1) == 1)
                {
                    manager.outlookLoadRequested = true;
                    return;
                }

                ThreadPool.QueueUserWorkItem(state => Run(manager));
            }

            private static void Run(ContactsMgr manager)
            {
                try
                {
                    do
                    {
                        manager.outlookLoadRequested = false;
                        OutlookContactDatasource outlook = manager.outlookDatasource;
                        if (outlook != null && !outlook.Ready && manager.IsOutlookSyncEnabled())
                        {
                            outlook.Initialize();
                        }

                        manager.DoSyncContactsFromOutlook();
                    }
                    while (manager.outlookLoadRequested);
                }
                catch (Exception ex)
                {
                    Trace.Instance.WriteLine("Loading Outlook contacts failed: " + ex);
                }
                finally
                {
                    Interlocked.Exchange(ref manager.outlookLoadRunning, 0);
                }
            }
        }

        /// <summary>
        /// A group of contact proxies (personal, account or public) with the factory of its proxies.
        /// </summary>
        private partial class ContactControlCollection
        {
            private readonly object syncRoot = new object();
            private readonly List<ContactControlProxy> proxies = new List<ContactControlProxy>();
            private readonly Func<ReadonlyContactData, ContactControlProxy> createProxy;

            public ContactControlCollection(Func<ReadonlyContactData, ContactControlProxy> createProxy)
            {
                this.createProxy = createProxy;
            }

            public IReadOnlyList<ContactControlProxy> Proxies => Contacts;

            /// <summary>Creates the tile of a contact and registers it as that contact's tile.</summary>
            public Func<ReadonlyContactData, ContactControlProxy> Creator => contact =>
            {
                ContactControlProxy tile = createProxy(contact);
                ContactAppearenceHelper.Register(tile, contact);
                return tile;
            };
        }

        /// <summary>
        /// A named worker thread: queued actions run one after the other; a trigger runs the
        /// worker's own action once (several triggers before it runs fold into one run), and the
        /// worker rests the given seconds after each run.
        /// </summary>
        internal sealed class ContactsWorker : IDisposable
        {
            private readonly Fensatix.Interact.Threading.SerializedExecutionThread thread;
            private readonly Action action;
            private readonly Func<int> pauseSeconds;
            private int triggered;
            private bool disposed;

            public ContactsWorker(string name, Action action, Func<int> pauseSeconds = null)
            {
                thread = new Fensatix.Interact.Threading.SerializedExecutionThread(name);
                this.action = action;
                this.pauseSeconds = pauseSeconds;
            }

            /// <summary>Signals the worker: its action runs once on the worker thread.</summary>
            public void Set()
            {
                Trigger();
            }

            /// <summary>Re-arms the worker: the next signal queues another run, even while one is queued.</summary>
            public void Reset()
            {
                Interlocked.Exchange(ref triggered, 0);
            }

            public void Trigger()
            {
                if (action == null || disposed)
                {
                    return;
                }

                if (Interlocked.Exchange(ref triggered, 1) == 0)
                {
                    thread.ExecAsync(RunTriggered);
                }
            }

            /// <summary>Runs the action after the given delay (milliseconds).</summary>
            public void StartThread(int delay)
            {
                thread.ExecAsync(() =>
                {
                    if (delay > 0)
                    {
                        Thread.Sleep(delay);
                    }

                    Trigger();
                });
            }

            public void PerformAction(Action work)
            {
                Enqueue(work);
            }

            public void Enqueue(Action work)
            {
                if (work == null || disposed)
                {
                    return;
                }

                thread.ExecAsync(() =>
                {
                    try
                    {
                        work();
                    }
                    catch (Exception ex)
                    {
                        Trace.Instance.WriteLine("Contacts worker action failed: " + ex);
                    }
                });
            }

            private void RunTriggered()
            {
                Interlocked.Exchange(ref triggered, 0);

                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Trace.Instance.WriteLine("Contacts worker trigger failed: " + ex);
                }

                if (pauseSeconds != null && !disposed)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(pauseSeconds()));
                }
            }

            public void Dispose()
            {
                disposed = true;
                thread.Dispose();
            }
        }
    }
}
