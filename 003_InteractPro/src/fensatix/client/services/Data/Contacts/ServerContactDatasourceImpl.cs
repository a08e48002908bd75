/*
 * Keeps the server-provided source accounts and their contacts in one list guarded by syncLock,
 * and hands readers copies of it as contacts, accounts or read-only views. Updating from the
 * server runs a loop: request the contacts changed since the stored changeset id, apply the
 * returned accounts, build a batch, store the new id, and repeat while the batch reports more.
 * Configuration merging copies Parkable flags onto matching contacts. Refresh, merge, dirty-flag
 * clearing and updates are handed to Exec as delegates. UpdateFromServer wraps its work in
 * ActivityStarted/ActivityEnded, and a sync of dirty accounts raises ReloadEntireContactsList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Server;
using Fensatix.Interact.Server.RPC.Contacts;
using Fensatix.Interact.Threading;
using Fensatix.Interact.UI;
using Fensatix.Interact.Data;
using Fensatix.Interact.Util;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
    public partial class ServerContactDatasourceImpl : ServerContactDatasource, ContactDatasource, ReadonlyContactDatasourceSupportsAccountDeletion, ReadonlyContactDatasource
    {
        const int RESPONSE_TIMEOUT_MS = 30000;
        protected readonly RpcContext RpcContext;

        /// <summary>
        /// When true, IsDirty reports true without looking at any account;
        /// HasPendingSourceAccounts2 ignores it.
        /// </summary>
        bool alwaysDirty;

        readonly ContactsRpcRequestFactory requestFactory;
        readonly FensatixServer server;

        EventHandler<string> contactsChanged;
        EventHandler activityStarted;
        EventHandler activityEnded;
        EventHandler contactsChanged2;

        bool changesPending;
        bool isDisposed;
        bool parkNotificationPending;

        readonly SerializedExecutionThread executionThread = new SerializedExecutionThread("Contacts Thread");
        readonly List<ServerSourceAccountData> accountsToDelete = new List<ServerSourceAccountData>();
        /// <summary>
        /// Every shown read takes syncLock, and the getters return copies, so callers can enumerate
        /// without holding the lock.
        /// </summary>
        readonly List<ServerSourceAccountData> sourceAccounts = new List<ServerSourceAccountData>();
        readonly object syncLock = new object();

        /// <summary>
        /// Read from remote configuration once, when the instance is created.
        /// </summary>
        protected int MaxContactsToTransmit = RemoteConfigurable.GetIntKeyValue("MAX_CONTACTS_TO_TRANSMIT");
        /// <summary>
        /// Starts empty, so a first UpdateFromServer(null) compares null with "", goes on, and
        /// requests changes since "".
        /// </summary>
        string serverChangeset = "";
        string sourceAccountsChangeset = "";

        /// <summary>
        /// Separate from syncLock: this one is only handed out through Lock for callers to
        /// coordinate on, while syncLock guards sourceAccounts.
        /// </summary>
        readonly object lockObject = new object();

        /// <summary>
        /// Protected so subclasses can inject a request factory; the public constructor supplies
        /// DefaultRequestFactory.
        /// </summary>
        protected ServerContactDatasourceImpl(RpcContext rpcContext, FensatixServer server, ContactsRpcRequestFactory requestFactory)
        {
            RpcContext = rpcContext;
            this.server = server;
            this.requestFactory = requestFactory;
        }
        public ServerContactDatasourceImpl(RpcContext rpcContext, FensatixServer server) : this(rpcContext, server, new DefaultRequestFactory()) { }

        public IReadOnlyList<ServerSourceAccountData> ServerSourceAccounts
        {
            get
            {
                lock (syncLock)
                {
                    // ToList copies the list under the lock, but the copy holds the same account
                    // objects, so changes to an account are still visible through it.
                    return sourceAccounts.ToList();
                }
            }
        }

        #region ContactDatasource Members

        public string Name => "Fensatix Server";

        public event EventHandler<string> ContactsUpdated
        {
            add { contactsChanged = (EventHandler<string>)Delegate.Combine(contactsChanged, value); }
            remove { contactsChanged = (EventHandler<string>)Delegate.Remove(contactsChanged, value); }
        }

        public event EventHandler ActivityStarted
        {
            add { activityStarted = (EventHandler)Delegate.Combine(activityStarted, value); }
            remove { activityStarted = (EventHandler)Delegate.Remove(activityStarted, value); }
        }

        public event EventHandler ActivityEnded
        {
            add { activityEnded = (EventHandler)Delegate.Combine(activityEnded, value); }
            remove { activityEnded = (EventHandler)Delegate.Remove(activityEnded, value); }
        }

        public event EventHandler ReloadEntireContactsList
        {
            add { contactsChanged2 = (EventHandler)Delegate.Combine(contactsChanged2, value); }
            remove { contactsChanged2 = (EventHandler)Delegate.Remove(contactsChanged2, value); }
        }

        public string ServerChangesetId
        {
            get { return serverChangeset; }
            set { serverChangeset = value; }
        }

        public string SourceAccountsChangesetId
        {
            get { return sourceAccountsChangeset; }
            set { sourceAccountsChangeset = value; }
        }
        public IEnumerable<ContactData> Contacts
        {
            get
            {
                lock (syncLock)
                {
                    // Flattens every account's contacts into a new list; an account with no
                    // contacts adds nothing.
                    return sourceAccounts.SelectMany(accountData => accountData.Contacts).ToList();
                }
            }
        }

        public IEnumerable<SourceAccountData> SourceAccounts
        {
            get
            {
                lock (syncLock)
                {
                    return sourceAccounts.ToList();
                }
            }
        }

        public bool ShouldInitializeLoggedInUserParkNotification
        {
            get { return parkNotificationPending; }
            set { parkNotificationPending = value; }
        }
        #endregion

        #region ReadonlyContactDatasource

        /// <summary>
        /// Cast checks each element lazily, so a contact that is not a ReadonlyContactData throws
        /// only when enumeration reaches it.
        /// </summary>
        IEnumerable<ReadonlyContactData> ReadonlyContactDatasource.Contacts => ((ContactDatasource)this).Contacts.Cast<ReadonlyContactData>();

        IEnumerable<ReadonlySourceAccountData> ReadonlyContactDatasource.SourceAccounts => ((ContactDatasource)this).SourceAccounts.Cast<ReadonlySourceAccountData>();

        #endregion

        #region Internal Members

        protected bool IsDirty
        {
            get
            {
                if (alwaysDirty)
                {
                    return true;
                }
                lock (syncLock)
                {
                    // One dirty account is enough to make the whole datasource dirty.
                    return sourceAccounts.Any(accountData => accountData.IsDirty);
                }
            }
        }

        /// <summary>
        /// Null when no account satisfies ContactUtils.IsFensatixBased.
        /// </summary>
        public SourceAccountData FensatixBasedSourceAccount => ((ContactDatasource)this).SourceAccounts.FirstOrDefault(ContactUtils.IsFensatixBased);

        public object Lock => lockObject;

        #endregion

        public void ClearDirtyFlag()
        {
            this.Exec(ProcessAccounts);
        }

        public void Refresh()
        {
            this.Exec(ClearAccounts);
        }

        public void MergePersistentData(Configuration config)
        {
            this.Exec(() => MergeConfigurationIntoContacts(config));
        }

        #region Deserialization
        void MergeConfigurationIntoContacts(Configuration configuration)
        {
            // Works on a snapshot list; the contact objects are shared, so setting Parkable
            // changes the stored contacts.
            var list = Contacts.ToList();

            foreach (var extension in GetSystemExts(configuration))
            {
                // Only the first contact accepted by the match predicate is updated; an extension
                // with no match is skipped.
                var data = list.FirstOrDefault(new SystemExtMatchContext { SystemExt = extension }.IsFirstPhoneMatchingSystemExt);
                if (data == null)
                {
                    continue;
                }
                data.Parkable = extension.Parkable;
            }

            // Users are applied after extensions, so a contact matched by both ends up with the
            // user's Parkable value.
            foreach (var user in GetUsers(configuration))
            {
                var data = list.FirstOrDefault(new UserMatchContext { User = user }.IsFirstPhoneMatchingUser);
                if (data == null)
                {
                    continue;
                }
                data.Parkable = user.Parkable;
            }
        }

        IEnumerable<SystemExt> GetSystemExts(Configuration configuration)
        {
            // With no credentials, an empty user name is passed rather than null.
            return configuration.GetSystemExtensions(server.MAC, server.Credentials?.User ?? string.Empty);
        }

        IEnumerable<User> GetUsers(Configuration configuration)
        {
            return configuration.GetSystemUsers(server.MAC, server.Credentials?.User ?? string.Empty);
        }
        #endregion

        #region Server/Local Updating

        /// <summary>
        /// ActivityEnded is raised in finally, so listeners see it even when the update throws.
        /// </summary>
        public bool UpdateFromServer(string serverChagesetId = null)
        {
            try
            {
                RaiseActivityStarted();
                return this.Exec(() => EnumerateUpdatedContacts(serverChagesetId));
            }
            finally
            {
                RaiseActivityEnded();
            }
        }

        void RaiseActivityStarted()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler = activityStarted;
            handler?.Invoke(this, EventArgs.Empty);
        }

        void RaiseActivityEnded()
        {
            var handler = activityEnded;
            handler?.Invoke(this, EventArgs.Empty);
        }

        #region RPC

        bool EnumerateUpdatedContacts(string changesetId)
        {
            // Asking for the id already stored returns success without any request.
            if (changesetId == ServerChangesetId)
            {
                return true;
            }
            var requestChangesetId = changesetId ?? ServerChangesetId;
            var isContinuation = false;
            while (true)
            {
                var result = RequestUpdatedContacts(requestChangesetId);
                if (result == null)
                {
                    return false; //Request failed;
                }
                // Only the first response can short-circuit; on continuation pages an unchanged id
                // is still applied.
                if (!isContinuation && result.CurrentChangesetId == ServerChangesetId)
                {
                    Trace.Instance.Debug(nameof(ServerContactDatasourceImpl) + ": No Changes!");
                    return true; //Nothing to update
                }

                // Accounts are applied before the batch is checked, so a failed batch returns
                // false with accounts changed but ServerChangesetId untouched, and the next call
                // asks again from the old id.
                ApplySourceAccounts(result.SourceAccounts);
                var batch = BuildContactsBatch(result);
                if (!batch.Succeeded) return false;

                batch = CollectContactImages(batch);
                ProcessUpdatedContacts(result);
                // Stored before SyncSourceAccountsIfNeeded runs and before the next request is
                // built from it.
                ServerChangesetId = result.CurrentChangesetId;
                SetAndSendUpdatedStatus();
                SyncSourceAccountsIfNeeded();

                // Any nonzero HasMore loops again: e.g. a response with id "B" and HasMore 1 makes
                // the next request ask for changes since "B".
                if (batch.HasMore == 0) return true; //A successful finish

                isContinuation = true;
                requestChangesetId = ServerChangesetId;
            }
        }

        public bool ForceUpdateContactInfoFromServer(string serverUid)
        {
            return this.Exec(() =>
            {
                // The refresh action gets this datasource plus the contact uid, and its result is
                // returned through Exec.
                return new ContactRefreshAction { Datasource = this, ContactUid = serverUid }.RefreshContact();
            });
        }

        void SyncSourceAccountsIfNeeded()
        {
            // Nothing is synced or reloaded unless some account is dirty.
            if (!HasPendingSourceAccounts2())
            {
                return;
            }
            ApplyAccountChanges();
            // Listeners are told to reload the whole list only after the account changes have been
            // applied.
            RaiseReloadEntireContactsList();
        }

        /// <summary>
        /// Same check as IsDirty but without the alwaysDirty override, so the reload is raised only
        /// for real account changes.
        /// </summary>
        bool HasPendingSourceAccounts2()
        {
            lock (syncLock)
            {
                return sourceAccounts.Any(accountData => accountData.IsDirty);
            }
        }
        #endregion
        #endregion

    }
}
