/*
 * Contact add, change and remove requests are queued through QueueDataSourceOperation, then
 * written to the server source when IsManager is true and to the database source otherwise. Each
 * write is committed, and the tile proxy showing the contact is updated. The fensatixProxies,
 * userProxies and databaseProxies groups hold those tiles. The class also finds contacts by source
 * id, finds the logged-in user's own contact, and matches phone numbers. The server source is
 * created lazily on first use, and creating it switches on compatibility mode, which
 * UpdateServerContacts requires.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.Threading;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Utility;

using InteractDB.DataAccess.Contacts;

namespace Fensatix.Interact.Data.Contacts
{
    public partial class ContactsMgr : UserSource, ContactInfoSource, ContactImporterExporter
    {
        /// <summary>
        /// Syncs every contact of each database account whose OriginUrl matches, ignoring case, an
        /// auto-sync account of OutlookSource; for example "A/B" matches "a/b". Nothing runs while
        /// a sync is pending.
        /// </summary>
        private void SyncOutlookContacts()
        {
            if (OutlookSyncPending)
            {
                return;
            }

            // The null-conditional yields null when OutlookSource is absent, which ends the
            // method. An empty list does not end it; the loops then simply find nothing.
            var outlookAccounts = OutlookSource?.AccessProviders.Where(provider => provider.IsAutoSyncSource).ToList();

            if (outlookAccounts == null)
            {
                return;
            }

            var importedAccounts = databaseSource?.AccessProviders.Where(provider =>
                outlookAccounts.Any(account => string.Equals(provider.OriginUrl, account.OriginUrl, StringComparison.OrdinalIgnoreCase))).ToList();

            if (importedAccounts == null)
            {
                return;
            }

            foreach (var importedAccount in importedAccounts)
            {
                foreach (var contact in importedAccount.Contacts)
                {
                    SyncOutlookContact(contact);
                }
            }
        }

        private void QueueOutlookSync()
        {
            // Only signals the sync thread; the sync itself runs there, not on the caller's
            // thread.
            outlookSyncThread.Trigger();
        }

        private void RefreshServerDatasource()
        {
            // Refreshes under syncLock so they do not interleave with other code holding that
            // lock; the server source is refreshed only for managers.
            lock (syncLock)
            {
                OutlookSource.Refresh();

                if (IsManager)
                {
                    serverSource.Refresh();
                }
            }
        }

        public void UpdateServerContacts()
        {
            // Compatibility mode is set only by CreateServerDatasource2, so before the server
            // source exists this call does nothing.
            if (!isCompatibilityMode)
            {
                return;
            }

            refreshTrigger.Trigger();
        }

        private void ReinitializeServerContacts()
        {
            RefreshContactsLocked(null, true);
        }

        public void AddAlworxBasedContact(ContactParameters parameters)
        {
            QueueDataSourceOperation(() => AddContactInternal(parameters));
        }

        private void AddContactInternal(ContactParameters parameters)
        {
            // Every add gets a fresh id, overwriting whatever SourceGuid the caller set on the
            // same parameters object.
            parameters.SourceGuid = Guid.NewGuid().ToString();

            serverSource.DefaultAccount.AddContact(parameters);

            CommitDatasourceChanges();
        }

        public void ModifyAlworxBasedContact(ContactParameters parameters)
        {
            QueueDataSourceOperation(() => ModifyProxyForContact(parameters));
        }

        private void ModifyProxyForContact(ContactParameters parameters)
        {
            // Looks only in the fensatixProxies group. When no tile matches, a warning is logged
            // but the save still runs with a null proxy, which skips the tile update.
            var proxy = fensatixProxies.Proxies.FirstOrDefault(c => c.ContactGuid == parameters.SourceGuid);

            if (proxy == null)
            {
                Trace.Instance.Warning("Contact not found modifying existing contact: " + parameters.SourceGuid);
            }

            SaveContactToSources(parameters, proxy);
        }

        public void ModifyContact(ContactParameters parameters, ContactControlProxy proxy)
        {
            QueueDataSourceOperation(() => SaveContactToSources(parameters, proxy));
        }

        private void SaveContactToSources(ContactParameters parameters,
            ContactControlProxy proxy)
        {
            // Managers edit the server source; everyone else edits the local database source.
            if (IsManager)
            {
               SaveContactToServer(parameters, proxy);
            }
            else
            {
               SaveContactToDatabase(parameters, proxy);
            }
        }

        private void SaveContactToServer(ContactParameters parameters, ContactControlProxy proxy)
        {
            var contactToModify = serverSource.Contacts.FirstOrDefault(c => c.SourceGuid == parameters.SourceGuid);

            if (contactToModify == null)
            {
                Trace.Instance.Error(
                    "Contact not found in contact list modifying existing contact: " + parameters.SourceGuid +
                    " (COMCRASH)\n");
                return;
            }

            // The change is applied and committed before the tile is touched, so a missing proxy
            // still leaves the stored contact updated.
            contactToModify.ModifyFromParameters(parameters);

            CommitDatasourceChanges();

            if (proxy == null)
            {
                return;
            }

            // Compared against the proxy's current header before ModifyFromContact runs, so the
            // change notice fires only when the value actually differs.
            if (proxy.SecondaryHeader != parameters.SecondaryHeader)
            {
                proxy.OnSecondaryHeaderChangeInternal();
            }

            proxy.ModifyFromContact(contactToModify, true);

            proxy.RefreshContactControl();
        }

        private void SaveContactToDatabase(ContactParameters parameters,
            ContactControlProxy proxy)
        {
            var contactToModify = databaseSource.Contacts.FirstOrDefault(c => c.SourceGuid == parameters.SourceGuid);

            if (contactToModify == null)
            {
                Trace.Instance.Error("Contact not found in contact list modifying existing contact: " + parameters.SourceGuid + " (COMCRASH)\n");
                return;
            }

            // Unlike the server path, this path commits on the database source directly and also
            // checks the tertiary header.
            contactToModify.ModifyFromParameters(parameters);

            databaseSource.CommitChanges();

            if (proxy == null)
            {
                return;
            }

            if (proxy.SecondaryHeader != parameters.SecondaryHeader)
            {
                proxy.OnSecondaryHeaderChangeInternal();
            }

            if (proxy.TertiaryHeader != parameters.TertiaryHeader)
            {
                proxy.OnTertiaryHeaderChangeInternal();
            }

            // Passes false here, where the server path passes true.
            proxy.ModifyFromContact(contactToModify, false);
            proxy.RefreshContactControl();
        }

        public void RemoveFensatixBasedContact(ReadonlyContactData contact)
        {
            QueueDataSourceOperation(() => RemoveContactFromSources(contact));
        }

        private void RemoveContactFromSources(ReadonlyContactData contact)
        {
            // the group whose tile shows the contact
            var group = new[] { fensatixProxies, userProxies, databaseProxies }.FirstOrDefault(g => g.Proxies.Any(c => c.ContactGuid == contact.SourceGuid)) ?? fensatixProxies;

            // serverSource may not exist yet, so it is skipped when null; the database source is
            // always used.
            if (serverSource != null)
            {
                RemoveContactFromSource(serverSource, contact);
            }

            RemoveContactFromSource(databaseSource, contact);

            // If no group held the tile, the search falls back to fensatixProxies, finds nothing
            // and logs a warning. The contact has already been deleted from the sources by then.
            var proxy = group.Proxies.FirstOrDefault(c => c.ContactGuid == contact.SourceGuid);

            if (proxy == null)
            {
                Trace.Instance.Warning("Contact not found modifying existing contact: " + contact.SourceGuid);
                return;
            }

            group.Remove(proxy);

            TriggerRefresh();
        }

        private void RemoveContactFromSource(ContactDatasource source, ReadonlyContactData contact)
        {
            // a tile's contact keeps a long source id hashed and the id as given in its original
            var contactToRemove = source.Contacts.FirstOrDefault(c => c.SourceGuid == (contact.OriginalSourceGuid ?? contact.SourceGuid));

            if (contactToRemove == null)
            {
                Trace.Instance.Error("Contact not found in contact list modifying existing contact: " + contact.SourceGuid + " (COMCRASH)\n");
                return;
            }

            source.DeleteContact(contactToRemove);

            // The delete is applied first; only the commit runs through ExecuteGuarded.
            ExecuteGuarded(source.CommitChanges);
        }

        public void ClearContacts()
        {
            // Empties only the tile groups; the server and database sources keep their contacts.
            userProxies.Clear();
            databaseProxies.Clear();
            fensatixProxies.Clear();
        }

        public ReadonlyContactData GetContact(string sourceGuid)
        {
            // Searches only the database source and returns null when no SourceGuid matches.
            return databaseSource.Contacts
                .FirstOrDefault(c => c.SourceGuid == sourceGuid);
        }

        public UserImageUpdater GetUserImageUpdater(User user)
        {
            // Non-managers get a NullUserImageUpdater instead of one tied to this manager.
            return IsManager ?
                new ContactUserImageUpdater(this, user)
                : (UserImageUpdater)new NullUserImageUpdater();
        }

        public ContactData GetContactDataForLoggedInUser(User user)
        {
            // The first call with server contacts allowed builds the server source, and later
            // calls reuse it. A non-manager without server contacts blocks on contactsLoaded until
            // it is signalled.
            if (AllowServerContacts && serverSource == null)
            {
                serverSource = CreateServerDatasource2();
            }
            else if (!AllowServerContacts && !IsManager)
            {
                var waitResult = contactsLoaded.WaitOne();
            }

            var loggedInUser = user ?? GetLoggedInUser();

            // Prefers the server source once it exists, otherwise uses the database source.
            var contacts = serverSource as ContactDatasource ?? databaseSource;

            // Returns null when there is no logged-in user or no person contact carries the same
            // ServerUserId.
            return contacts.Contacts
                .FirstOrDefault(contactData => contactData.IsUserPerson && loggedInUser != null && contactData.UserPerson.ServerUserId == loggedInUser.ServerUserId);
        }

        private ServerContactDatasource CreateServerDatasource2()
        {
            // Setting this first lets UpdateServerContacts act from now on.
            isCompatibilityMode = true;

            serverSource = CreateServerDatasource();

            if (databaseSource != null)
            {
                var oldContacts = databaseSource.GetContacts().ToList();
            }

            var updatedContacts = serverSource;

            ContactSourceRetry.RetryErrors(updatedContacts);

            // ShowMessage is subscribed before the first refresh, so updates raised during that
            // refresh reach it.
            updatedContacts.ContactsUpdated += ShowMessage;

            RefreshContactsLocked(null, false);

            // When the logged-in user has no tile after the first refresh, a second refresh is run
            // carrying a retry message.
            if (!CheckProxyPresence())
            {
                RefreshContactsLocked("Unable to load server contacts. (Will try again)", false);
            }

            return serverSource;
        }

        private bool CheckProxyPresence()
        {
            var loggedInUser = GetLoggedInUser();

            // Compares tile users with the logged-in user using ==; a null logged-in user matches
            // only a tile whose User is null.
            if (userProxies.Proxies.Any(proxy => proxy.User == loggedInUser))
            {
                return true;
            }

            Trace.Instance.Error("Local contacts: " +
                                 loggedInUser?.Name +
                                 " do not exist in server contacts; updating device...");

            return false;
        }

        protected virtual User GetLoggedInUser()
        {
            // Null when there is no server instance or no current user; being virtual, subclasses
            // can supply another user.
            var user = FensatixServer.Instance?.CurrentUser;

            return user;
        }

        public void FindMatchingInfoInContacts(string number, string areaCode, Action<MatchedContactInfo> callback)
        {
            // Runs the match on the data-source queue and hands the result to the callback; the
            // blocking variant below matches on the caller's thread.
            QueueDataSourceOperation(() => callback(MatchNumber(number, areaCode)));
        }

        public MatchedContactInfo FindMatchingInfoInContactsBlocking(string number, string areaCode)
        {
            return MatchNumber(number, areaCode);
        }

        public void FindMatchingInfoInContactsByUid(string contactUid, Action<MatchedContactInfo> callback)
        {
            QueueDataSourceOperation(() => callback(findMatchingInfoInContactsByUid(contactUid)));
        }
    }
}
