/*
 * Manages the contact manager's shutdown, its checks of extensions and user names against the
 * loaded contact proxies, and its logging of sync lifecycle events. The nested
 * ContactAccountProvider exposes source accounts to the account UI. Its changes to options,
 * removals, refreshes and change notices run as actions on the manager's accountWorkQueue rather
 * than on the caller's thread. Option changes are written onto the server datasource's account
 * objects and committed, then copied into the database datasource. Turning Outlook sync off also
 * queues removal of the locally managed accounts this device created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Cti;
using Fensatix.Interact.Data.LocalContacts;
using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Properties;
using Fensatix.Interact.Server;
using Fensatix.Interact.Threading;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using InteractDB.DataAccess.Contacts;
using InteractDB.DataAccess.Devices;
using InteractDB.DataAccess.User;

namespace Fensatix.Interact.Data.Contacts
{
    public partial class ContactsMgr : UserSource, ContactInfoSource, ContactImporterExporter
    {
        #region Binding Methods

        /// <summary>
        /// Releases the work-order triggers and queues first, then the timer, then the datasources.
        /// Each field is copied to a local before its null check, so the check and the Dispose use
        /// the same reference.
        /// </summary>
        public void Shutdown()
        {
            // A single try covers every step, so the first exception skips all remaining
            // disposals; it is logged and not rethrown.
            try
            {
                syncEnabled = Singletons.EmbeddedBinaryReader.ReadInt32(422776) != 0;

                if (outlookSyncTrigger != null)
                    Core.CoreWorkOrders.ReleaseResourceTriggeredExecutionThread(outlookSyncTrigger);
                if (importTrigger != null)
                    Core.CoreWorkOrders.ReleaseResourceTriggeredExecutionThread(importTrigger);
                if (outlookSyncThread != null)
                    Core.CoreWorkOrders.ReleaseResourceTriggeredExecutionThread(outlookSyncThread);
                if (refreshTrigger != null)
                    Core.CoreWorkOrders.ReleaseResourceTriggeredExecutionThread(refreshTrigger);
                Fensatix.Utility.Trace.Instance.Trace(TraceLevel.Verbose, "Core Work Orders ResourceTriggeredExecution Threads have been released");
                if (accountWorkQueue != null)
                    Core.CoreWorkOrders.ReleaseResouceExecutionThread(accountWorkQueue);
                if (sourceWorkQueue != null)
                    Core.CoreWorkOrders.ReleaseResouceExecutionThread(sourceWorkQueue);
                Fensatix.Utility.Trace.Instance.Trace(TraceLevel.Verbose, "Core Work ResourceExecution Threads have been released");
                CreateAndWaitAction(executionThread);
                ThreadingTimerWrapper ttw = refreshTimer;
                if (ttw != null)
                    ttw.Dispose();
                DatabaseContactDatasource dcd = this.databaseSource;
                if (dcd != null)
                    dcd.Dispose();
                ServerContactDatasource scd = serverSource;
                if (scd != null)
                    scd.Dispose();
                Fensatix.Utility.Trace.Instance.Trace(TraceLevel.Verbose, "ContactsMgr datasources have been disposed");
                OutlookContactDatasource ocd = outlookDatasource;
                if (ocd != null)
                    ocd.Dispose();
                Fensatix.Utility.Trace.Instance.Trace(TraceLevel.Verbose, "Core Work ResourceExecution Threads have been released");
            }
            catch (Exception ex)
            {
                Fensatix.Utility.Trace.Instance.LogException(ex);
            }
        }

        public bool IsSystemExtension(string extension)
        {
            ExtensionSystemMatcher matcher = new ExtensionSystemMatcher();
            matcher.targetName = extension;
            // Any stops at the first proxy the matcher accepts; an empty Contacts list gives
            // false.
            return ((IEnumerable<ContactControlProxy>)databaseProxies.Contacts).Any(matcher.MatchesSystemExtName);
        }

        public bool IsSystemUser(string extension)
        {
            UserNameFilter matcher = new UserNameFilter();
            matcher.targetName = extension;
            // Same lookup as IsSystemExtension but over userProxies and matching on user name.
            return ((IEnumerable<ContactControlProxy>)userProxies.Contacts).Any(matcher.MatchesUserName);
        }

        public bool IsParkNotifySystemExtension(string extension)
        {
            ParkNotifyExtensionMatcher matcher = new ParkNotifyExtensionMatcher();
            matcher.targetName = extension;
            return ((IEnumerable<ContactControlProxy>)databaseProxies.Contacts).Any(matcher.MatchesSystemExtNameOrProxy);
        }

        public bool IsParkNotifySystemUser(string extension)
        {
            ParkNotifyUserMatcher matcher = new ParkNotifyUserMatcher();
            matcher.targetName = extension;
            return ((IEnumerable<ContactControlProxy>)userProxies.Contacts).Any(matcher.MatchesUserNameOrProxy);
        }

        public bool ShouldNotifyFormMyParkedCalls()
        {
            // With no User the attribute query is never made and the answer is false.
            return User == null ? false : GetUserAttribute<bool>(Core.DatabaseWorkOrders.GetFormMyParkedCallsSignalRequestAttr(User));
        }

        private void HandleSyncStarted(object sender, EventArgs e)
        {
            LogActivity(ActivityType.SyncStarted);
        }

        private void HandleSyncCompleted(object sender, EventArgs e)
        {
            LogActivity(ActivityType.SyncCompleted);
        }

        private void HandleSyncFailed(object sender, EventArgs e)
        {
            LogActivity(ActivityType.SyncFailed);
        }

        private void HandleSyncCancelled(object sender, EventArgs e)
        {
            LogActivity(ActivityType.SyncCancelled);
        }

        private bool HasDatabaseAccount(ReadonlySourceAccountData account)
        {
            AccountSourceMatch matcher = new AccountSourceMatch();
            matcher.account = account;
            // True if any account of the database datasource satisfies the matcher built around
            // the given account.
            return databaseSource.SourceAccounts.Any(matcher.MatchesAccountSource);
        }

        private bool HasServerAccount(ReadonlySourceAccountData account)
        {
            AccountSourceMatchAlt matcher = new AccountSourceMatchAlt();
            matcher.account = account;
            return serverSource.SourceAccounts.Any(matcher.MatchesAccountSourceAlt);
        }

        #endregion

        #region Binding Helpers


        /// <summary>
        /// Adapter that gives the account UI access to the owning manager's datasources. Its
        /// mutating calls are queued on owner.accountWorkQueue.
        /// </summary>
        private class ContactAccountProvider : ContactSourceAccountProvider
        {
            readonly ContactsMgr owner;

            public ContactAccountProvider(ContactsMgr mgr)
            {
                this.owner = mgr;
            }

            public event EventHandler AccountsChaged;

            /// <summary>
            /// Handlers attach to whichever outlookDatasource the owner holds at the moment of add
            /// or remove.
            /// </summary>
            public event EventHandler OutlookStatusChanged
            {
                add { owner.outlookDatasource.OutlookAccessErrorStatusChanged += value; }
                remove { owner.outlookDatasource.OutlookAccessErrorStatusChanged -= value; }
            }

            public ContactActivityTracker ActivityTracker { get { return owner.activityTracker; } }

            public IEnumerable<ReadonlySourceAccountData> SourceAccounts
            {
                // The projection is deferred, so each enumeration rereads
                // serverSource.SourceAccounts and rebuilds the read-only views.
                get { return owner.serverSource.SourceAccounts.Select<SourceAccountData, ReadonlySourceAccountData>(owner.BuildSourceAccount); }
            }

            public bool? ShouldSyncFromOutlook
            {
                get { return owner.AllowContactsAccess; }
                set
                {
                    bool? previousValue = owner.AllowContactsAccess;
                    bool? cachedValue = value;
                    // Nullable comparison: both null or both equal values return here without
                    // queuing anything. For example, true to true does nothing, while null to
                    // false continues.
                    if (previousValue == cachedValue)
                        return;

                    owner.AllowContactsAccess = value;
                    // Only an explicit false clears accounts; true or null goes straight to
                    // queuing the Outlook load.
                    if (value.HasValue && !value.Value)
                    {
                        // the Outlook accounts this device made go; the server account of the user's own contacts stays
                        RemoveAccounts(owner.databaseSource.SourceAccounts.Where(a => ContactUtils.IsLocallyManagedAccount(a) && a.Group != ContactGroup.Personal).ToList());
                        owner.outlookDatasource = null;
                        GC.Collect();
                    }

                    // Queued on every change, so a switch to false removes accounts and also
                    // requests a fresh load. RemoveAccounts queues its work on the same queue,
                    // ahead of this load.
                    owner.accountWorkQueue.PerformAction(owner.StartLoadFromOutlook);
                }
            }

            public void UpdateSourceAccountOptions(IDictionary<int, SourceAccountParameters> sourceAccountParameters)
            {
                // set and sent on the server contacts' own thread: a commit or an update from the server running there meanwhile neither clears nor overwrites them
                owner.accountWorkQueue.PerformAction(delegate { owner.serverSource.Exec(() => ApplySourceAccountOptions(sourceAccountParameters)); });
            }

            void ApplySourceAccountOptions(IDictionary<int, SourceAccountParameters> sourceAccountParameters)
            {
                // Snapshot of the current accounts so the lookups below all search the same list.
                List<SourceAccountData> currentSourceAccounts = owner.serverSource.SourceAccounts.ToList();
                foreach (int intAccountId in sourceAccountParameters.Keys)
                {
                    SourceAccountParameters sp = sourceAccountParameters[intAccountId];
                    // An id with no matching account is skipped without error; if two accounts
                    // share an id, only the first receives the options.
                    SourceAccountData saData = currentSourceAccounts.FirstOrDefault(cdf => cdf.Interact_SourceAccountId == intAccountId);
                    if (saData != null)
                    {
                        saData.Backup_ContactGroup = sp.BackupContactGroup;
                        saData.Backup_LocalSynch = sp.LocalIsAuthoritative;
                        saData.Backup_Unsynchables = sp.KeepUnsynchable;
                        saData.Restore_ContactGroup = sp.RestoreContactGroup;
                        saData.Restore_RemoteSynch = sp.RemoteIsAuthoritative;
                        saData.Restore_RemoteDelete = sp.DeleteRemotesNotInLocal;
                        saData.SharedGlobally = sp.SharedGlobally;
                        saData.VisibleLocally = sp.VisibleLocally;
                        saData.ImagesShared = sp.ImagesShared;
                        saData.SharingDecisionMade = sp.SharingDecisionMade;
                    }
                }

                // The new options are committed before SyncDatabaseAccounts copies the server
                // account lists into the database datasource.
                owner.CommitDatasourceChanges();
                SyncDatabaseAccounts();
                // Account state is rebuilt through the owner's PerformAction after the commit and
                // the database sync have finished.
                owner.PerformAction(ReloadAccountState);
            }

            public void RemoveAccounts(IReadOnlyList<ReadonlySourceAccountData> accounts)
            {
                // The removal is queued on the account work queue rather than run on the caller's
                // thread.
                owner.accountWorkQueue.PerformAction(delegate { this.ApplyRemovedAccounts(accounts); });
            }

            void ApplyRemovedAccounts(IReadOnlyList<ReadonlySourceAccountData> accounts)
            {
                owner.RemoveAccounts2(accounts);
                // RaiseAccountsChanged only queues the notification, so subscribers hear of the
                // change after this action ends; the resync below is still started inside it.
                RaiseAccountsChanged();
                owner.ResynchronizeNow();
            }

            void SyncDatabaseAccounts()
            {
                ServerContactDatasource serverDs = owner.serverSource;
                DatabaseContactDatasource dds = owner.databaseSource;
                // The database datasource takes the server datasource's remote and local account
                // lists before the comparison and the save.
                dds.RemoteAccounts = serverDs.RemoteAccounts;
                dds.LocalAccounts = serverDs.LocalAccounts;
                // The comparison uses options built from the database datasource's
                // SyncLocalDatasource setting, with the database as the first side and the server
                // as the second.
                SourceAccountSyncData sas = new ContactSyncOptions(dds.SyncLocalDatasource).Compare(dds, serverDs);
                dds.SaveSynchronizationAccounts();
            }

            public void RaiseAccountsChanged()
            {
                owner.accountWorkQueue.PerformAction(NotifyAccountsChanged);
            }

            void NotifyAccountsChanged()
            {
                // With no subscribers the event field is null and nothing is raised.
                if (AccountsChaged != null)
                    AccountsChaged(this, EventArgs.Empty);
            }

            public void RefreshContacts()
            {
                // A refresh runs SyncOutlookContacts and then QueueOutlookSync, in that order, on
                // the account work queue.
                owner.accountWorkQueue.PerformAction(ReloadContactSources);
            }

            public bool IsLocallyAvailableAccount(ReadonlySourceAccountData account)
            {
                // Availability is decided by whether the owner has Outlook accounts for this
                // account.
                return owner.HasOutlookAccounts(account);
            }

            public bool IsLocallyManagedAccount(ReadonlySourceAccountData account)
            {
                return ContactUtils.IsLocallyManagedAccount(account);
            }

            public string GetAccountAvailabilityMessage(ReadonlySourceAccountData account)
            {
                return owner.GetAccountStatus(account);
            }

            void ReloadAccountState()
            {
                owner.PrepareOutlookAccounts();
            }

            void ReloadContactSources()
            {
                owner.SyncOutlookContacts();
                owner.QueueOutlookSync();
            }
        }

        private partial class PassiveAccountProvider : ContactSourceAccountProvider
        {
            /// <summary>
            /// Holds the owning manager, as ContactAccountProvider does.
            /// </summary>
            readonly ContactsMgr owner;

            public PassiveAccountProvider(ContactsMgr mgr)
            {
                this.owner = mgr;
            }

            public event EventHandler AccountsChaged;
        }

        #endregion
    }
}
