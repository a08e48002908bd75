/*
 * Collects contacts from several proxy sets (personal and user entries, database-backed Outlook
 * entries, server entries and system users) into ContactControlProxy lists chosen by a dictionary
 * of display flags. Load builds the database datasource, hooks the legacy source, imports contacts
 * and, if allowed, creates the server datasource, all while holding syncLock with isReloading set.
 * Work coming back from datasources goes through RunOnThread, which runs it inline only on the
 * thread doing that reload and queues it otherwise. The Outlook-access decision is stored on
 * databaseSource and mirrored into application settings, so databaseSource must already have been
 * created by Load before that property is used.
 */
using Fensatix.Interact.Data.Calls;
using Fensatix.Interact.Data.DAOs;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.Server.RESTInterface;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Licensing;
using Fensatix.Utility;
using InteractDB.DataAccess;
using InteractDB.DataAccess.Contacts;
using InteractDB.DataAccess.Dials;
using InteractDB.DataAccess.Schema.Version10;
using OutlookAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Contact list with filtering.
    /// </summary>
    public partial class ContactsMgr : UserSource, ContactInfoSource, ContactImporterExporter
    {
        #region fields
        internal event EventHandler<ContactControlProxy> ContactControlChanged;
        public ContactMouseEvents MouseEvents => _mouseEvents;

        #region local contact image properties
        /// <summary>
        /// Both properties look up the logged-in user's contact with a null argument and report
        /// false when no contact is found, rather than throwing.
        /// </summary>
        public bool LoggedInUserHasImage => GetContactDataForLoggedInUser(null)?.Image.HasImage ?? false;
        public bool CanChangeContactImage => GetContactDataForLoggedInUser(null)?.CanSetImage ?? false;

        /// <summary>
        /// Three states: null means no choice has been made yet (NeedOutlookDecision is then true),
        /// true allows Outlook access and false refuses it.
        /// </summary>
        private bool? AllowContactsAccess
        {
            get => databaseSource.ContactsSourceOutlook;
            set
            {
                // Returning on an equal value avoids a redundant Save and stops a repeated true
                // from marking another sync as pending.
                if (AllowContactsAccess == value)
                {
                    return;
                }

                databaseSource.ContactsSourceOutlook = value;
                databaseSource.Save();

                // Only an explicit true schedules a sync; false or null leaves OutlookSyncPending
                // unchanged, but the settings flag is still rewritten from it on the next line.
                if (value.HasValue && value.Value)
                {
                    OutlookSyncPending = true;
                }

                UpdateOutlookAppPersistance();
            }
        }

        public bool NeedOutlookDecision => !AllowContactsAccess.HasValue;
        /// <summary>
        /// Write-only; it forwards to AllowContactsAccess, so the same compare, save and
        /// pending-sync logic applies.
        /// </summary>
        public bool SyncFromOutlookEnabled
        {
            set
            {
                AllowContactsAccess = value;
            }
        }

        /// <summary>
        /// Every write is mirrored at once into Settings.Application.OutlookContacts.
        /// </summary>
        private bool OutlookSyncPending
        {
            get
            {
                return _syncWithOutlook;
            }
            set
            {
                _syncWithOutlook = value;
                UpdateOutlookAppPersistance();
            }
        }

        #endregion Local contact image properties
        #region server info properties

        // We can use the following calls for contacts if the server supports it.
        protected virtual bool Contacts2 => _supportsContacts2 ??
            (_supportsContacts2 = FensatixServer.Instance?.FeatureAllowed(ServerFeature.Contacts2) == true).Value;

        /// <summary>
        /// The first read asks the server and caches the answer in the nullable field; with no
        /// server instance the cached value is false, and later reads do not ask again while the
        /// field holds a value.
        /// </summary>
        private bool ContactSourceFeatureEnabled => _supportsEnhancedContacts ??
            (_supportsEnhancedContacts = FensatixServer.Instance?.FeatureAllowed(ServerFeature.EnhancedContacts) == true).Value;

        #endregion server info properties

        /// <summary>
        /// Server-contact permission picks an account provider that reads accounts; otherwise a
        /// passive provider is used.
        /// </summary>
        private ContactSourceAccountProvider CreateAccountProvider()
        {
            if (AllowServerContacts)
            {
                return new ContactAccountProvider(this);
            }

            return new PassiveAccountProvider(this);
        }

        #endregion fields

        #region public methods
        public void ResetDisplayOrder()
        {
            DisplayOrder = DisplayOrder.FirstLast;
        }

        /// <summary>
        /// A missing source flag counts as false, while a missing SentToDevicesOnly counts as true.
        /// For example, {ShowLocal: true, Favorites: true} returns only local phonebook entries
        /// that are favorites. Sources are added in the order local, Outlook, server, system, and
        /// the Favorites filter is applied last, over the combined list.
        /// </summary>
        public List<ContactControlProxy> GetFilteredList(IReadOnlyDictionary<DisplayFilterType, bool> filters)
        {
            bool filterPhoneBook = true;
            List<ContactControlProxy> list = new List<ContactControlProxy>();
            if (filters.ContainsKey(DisplayFilterType.SentToDevicesOnly))
            {
                filterPhoneBook = filters[DisplayFilterType.SentToDevicesOnly];
            }

            if (filters.ContainsKey(DisplayFilterType.ShowLocal))
            {
                if (filters[DisplayFilterType.ShowLocal])
                {
                    list.AddRange(GetPersonalContacts(filterPhoneBook));
                }
            }

            if (filters.ContainsKey(DisplayFilterType.ShowOutlook))
            {
                if (filters[DisplayFilterType.ShowOutlook])
                {
                    list.AddRange(GetOutlookContacts(filterPhoneBook));
                }
            }

            if (filters.ContainsKey(DisplayFilterType.ShowServer)
                && filters[DisplayFilterType.ShowServer])
            {
                list.AddRange(GetSharedContacts(filterPhoneBook));
            }

            if (filters.ContainsKey(DisplayFilterType.System)
                && filters[DisplayFilterType.System])
            {
                list.AddRange(GetSystemContacts(filterPhoneBook));
            }

            if (filters.ContainsKey(DisplayFilterType.Favorites)
                && filters[DisplayFilterType.Favorites])
            {
                list = list.Where(proxy => proxy.IsFavorite).ToList();
            }

            return list;
        }

        /// <summary>
        /// Retrieve a list of contacts based on the filters that can be transferred to from the phone.
        /// </summary>
        /// <param name="filters">The filters to apply.</param>
        /// <param name="phone">The current active phone (can be null). </param>
        /// <returns>A list of filtered contacts that the phone can transfer to.</returns>
        public List<ContactControlProxy> GetFilteredListForTransferOperation(IReadOnlyDictionary<DisplayFilterType, bool> filters, Phone.Phone phone)
        {
            // The filtered list is built first, then reduced to proxies whose CanTransferToNumber
            // accepts the given phone, which may be null.
            return GetFilteredList(filters).Where(proxy => proxy.CanTransferToNumber(phone)).ToList();
        }

        private IEnumerable<ContactControlProxy> GetPersonalContacts(bool filterPhoneBook)
        {
            // Personal contacts are the user proxies that are not UserContactControlProxy, which
            // is the exact complement of the first step in GetSystemContacts.
            IReadOnlyList<ContactControlProxy> personalList = userProxies.Contacts.Where(proxy => !(proxy is UserContactControlProxy)).ToList();
            if (!filterPhoneBook)
            {
                return new List<ContactControlProxy>(personalList);
            }

            return FilterVisibleContacts(personalList);
        }

        /// <summary>
        /// The phone system users and system extensions.
        /// </summary>
        private IEnumerable<ContactControlProxy> GetSystemContacts(bool filterPhoneBook)
        {
            // System contacts are the UserContactControlProxy entries plus every database proxy.
            List<ContactControlProxy> list = userProxies.Contacts.Where(proxy => proxy is UserContactControlProxy).ToList();
            list.AddRange(databaseProxies.Contacts);
            return filterPhoneBook ? FilterVisibleContacts(list) : list;
        }

        private IEnumerable<ContactControlProxy> GetOutlookContacts(bool filterPhoneBook)
        {
            List<ContactControlProxy> list = new List<ContactControlProxy>();
            if (filterPhoneBook)
            {
                // FilterVisibleContacts turns a null list into an empty one, so a null
                // databaseProxies yields an empty result in both branches.
                list.AddRange(FilterVisibleContacts(databaseProxies?.Contacts));
            }
            else if (databaseProxies != null)
            {
                list.AddRange(databaseProxies.Contacts);
            }

            return list;
        }

        private IEnumerable<ContactControlProxy> GetSharedContacts(bool filterPhoneBook)
        {
            List<ContactControlProxy> list = new List<ContactControlProxy>();
            IReadOnlyList<ContactControlProxy> adminList = fensatixProxies.Contacts;
            list.AddRange(filterPhoneBook ? FilterVisibleContacts(adminList) : adminList);

            // The count is taken before phonebook filtering, so the logged number can be larger
            // than the number of contacts returned.
            Trace.Instance.WriteLine($"Server contact list contains {fensatixProxies.Contacts.Count} contacts.");
            return list;
        }

        /// <summary>
        /// Keeps only entries whose PhonebookEntry() is true and always returns a new list, which
        /// is empty when the input is null.
        /// </summary>
        private static List<ContactControlProxy> FilterVisibleContacts(IReadOnlyList<ContactControlProxy> list)
        {
            if (list != null)
            {
                return new List<ContactControlProxy>(list.Where(con => con.PhonebookEntry()));
            }

            return new List<ContactControlProxy>();
        }

        public void Update()
        {
            // Calling Reset right after Set signals the trigger only for a moment, so it is left
            // unsignaled afterwards.
            refreshTrigger.Set();
            refreshTrigger.Reset();
        }
        #endregion public methods

        public void Load()
        {
            // Cleared in the finally block even if loading throws, because RunOnThread relies on
            // this flag to decide whether to run work inline.
            isReloading = true;
            try
            {
                Trace.Instance.WriteLine("Loading contacts...");
                var capabilities = new ServerContactCapabilities();
                // The feature flag is read before the database datasource is created, because the
                // capabilities are passed to the factory.
                capabilities.HasEnhancedContactFeatures = ContactSourceFeatureEnabled;
                databaseSource = _datasourceFactory.CreateDatabaseDatasource(capabilities);
                UpdateOutlookAppPersistance();

                lock (syncLock)
                {
                    // the users' tiles first: a user's own contact record from the server is shown on the user's tile
                    legacySource.OnSettingChanged += UpdateUserColors;
                    legacySource.ContactsUpdated += OnContactMgrLoadComplete;
                    // The handler is called directly once, so the current legacy contacts are
                    // loaded now rather than only on the next ContactsUpdated event.
                    OnContactMgrLoadComplete(legacySource, EventArgs.Empty);

                    Trace.Instance.WriteLine("Creating list of local contacts");
                    ImportContacts();
                    // ContactsSynced is raised after the import only if server proxies already
                    // exist, and again after the server datasource has been created.
                    if (fensatixProxies.Contacts.Any())
                    {
                        RaiseContactsSynced();
                    }

                    if (AllowServerContacts)
                    {
                        Trace.Instance.WriteLine("Loading server contacts");
                        CreateServerDatasource2();

                        if (fensatixProxies.Contacts.Any())
                        {
                            RaiseContactsSynced();
                        }
                    }

                    Trace.Instance.WriteLine("Updating user colors");
                    UpdateUserColors();

                    Trace.Instance.WriteLine("Hooking into call events for updating call status on the contacts");
                    RaiseContactsChanged2();

                    Trace.Instance.WriteLine("Update outlook contacts");
                    RaiseContactsRefreshed();

                    // Both flags are set last, inside the lock, so they become true only after
                    // every earlier step has finished without throwing.
                    isPendingRefresh = true;
                    isLoaded = true;
                }
            }
            finally
            {
                isReloading = false;
            }
        }

        protected virtual void UpdateOutlookAppPersistance()
        {
            Settings.Application.OutlookContacts = OutlookSyncPending;
        }

        public void StartLoadFromOutlook()
        {
            isSyncRegistered = true;
            // The registration flag is set before the loader work is handed to
            // ContactsLoaderTrampoline.
            ContactsLoaderTrampoline.RunWork(this);
        }

        private void SaveContactInBackground(object sender, PersonalContactData contact)
        {
            // The closure captures the manager and the contact, so the save runs later on
            // executionThread and the caller returns at once.
            var closure = new SaveContactClosure { manager = this, contact = contact };
            executionThread.Enqueue(closure.SaveContact);
        }

        protected virtual void RunOnThread(Action action)
        {
            // inline only on the reloading thread: a datasource's own thread would wait for the lock the reload holds
            if (isReloading && System.Threading.Monitor.IsEntered(syncLock))
            {
                action();
                return;
            }

            // Everything else is queued, including calls from the reloading thread when it does
            // not hold syncLock.
            sourceWorkQueue.Enqueue(action);
        }

        private ServerContactDatasource CreateServerDatasource()
        {
            var admin = _datasourceFactory.CreateServerDatasource();
            // The default IDs are used when databaseSource is null, for example if Load has not
            // created it yet.
            admin.DeviceID = databaseSource?.DeviceId ?? Defaults.LocalContacts.DeviceId;
            admin.UserID = databaseSource?.UserId ?? Defaults.LocalContacts.UserId;

            // Sync start and end events drive the sync status handlers, and a full-reload request
            // from the server is routed to OnSourceChanged.
            admin.ActivityStarted += HandleSyncStarted;
            admin.ActivityEnded += HandleSyncCompleted;
            admin.ReloadEntireContactsList += OnSourceChanged;

            return admin;
        }

        private void HandleSourceChanged(object sender, EventArgs e)
        {
            // Source changes and Outlook changes both hand the same loader work to
            // ContactsLoaderTrampoline.
            ContactsLoaderTrampoline.RunWork(this);
        }

        /// <summary>
        /// Synchronizes the set of personal contacts with Outlook
        /// </summary>
        protected virtual void SyncContactsFromOutlook()
        {
            // Only signals outlookSyncTrigger; the actual refresh is done in
            // DoSyncContactsFromOutlook.
            outlookSyncTrigger.Set();
        }

        protected void DoSyncContactsFromOutlook()
        {
            try
            {
                // The refresh and the account notification run under syncLock so they cannot
                // interleave with Load.
                lock (syncLock)
                {
                    if (RefreshOutlookContacts())
                    {
                        Trace.Instance.WriteLine($"Sync from Outlook skipped since we have an empty contact list at this time.");
                    }

                    NotifyAccountSourcesReady();
                }
            }
            catch (OutlookConnectionFailureException)
            {
                // With syncEnabled the handler returns without rescheduling. Otherwise
                // refreshTimer fires once after 60000 ms, and the Timeout.Infinite period means it
                // does not repeat. In both cases the finally block still raises ContactsSynced.
                if (syncEnabled)
                {
                    return;
                }

                refreshTimer.Change(60000, Timeout.Infinite);
                Trace.Instance.WriteLine("Error syncing from Outlook (could not resolve current user name)");
            }
            finally
            {
                RaiseContactsSynced();
            }
        }

        private void HandleOutlookChanged(object state)
        {
            ContactsLoaderTrampoline.RunWork(this);
        }

        private void NotifyAccountSourcesReady()
        {
            // The event is raised only before loading has completed, when server contacts are
            // allowed and at least one Outlook account is available. Because isLoaded is set
            // afterwards, later calls, or calls after Load has finished, do not raise it.
            if (AllowServerContacts
                && !isLoaded
                && OutlookSource.Accounts.Any(IsAccountAvailable))
            {
                AccountSourcesReady?.Invoke(this, EventArgs.Empty);
            }

            isLoaded = true;
        }

        /// <summary>
        /// The event-handler overload always passes true for flag, while direct calls default to a
        /// null name and false.
        /// </summary>
        private void ShowMessage(object sender, string name)
        {
            ShowMessage(name, true);
        }

        private void ShowMessage(string name = null, bool flag = false)
        {
            // Name and flag are captured in DeferredNameUpdate, and ApplyName either runs inline
            // during a locked reload or is queued on sourceWorkQueue.
            var update = new DeferredNameUpdate { manager = this, name = name, flag = flag };
            RunOnThread(update.ApplyName);
        }
    }
}
