/*
 * Keeps this manager's server, database and Outlook contact sources in step. SynchronizeSources is
 * the main path. It returns at once unless isCompatibilityMode is set, and it repeats
 * ProxyHolder03 and ImportAccounts while hasPendingChanges stays set. It continues only when that
 * reports an update or flag is passed, and databaseSource exists; then it runs a fixed sequence of
 * default-account, save, stale-removal, account-clearing, Outlook and scheduling steps. Removal
 * helpers look up each source's own instance of an account through FindAccount before deleting it.
 * Actions run through ExecuteGuarded turn a full-storage error into a storageFullHandler event
 * that carries a callback wrapping the action.
 */
using Fensatix.Interact.Data.Outlook;
using Fensatix.Utility;
using Singletons;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Data.Contacts
{
    public partial class ContactsMgr : Interact.Server.UserSource, Phone.ContactInfoSource, UI.ContactImporterExporter
    {
        /// <summary>
        /// The action is kept in an ActionClosure so that, on ServerContactStorageFullException,
        /// the closure's Run method can be passed to storageFullHandler. A
        /// CannotChangeContactImageException goes to serverSource through ProxyHolder01 and raises
        /// imageChangeFailedHandler. Any other exception propagates to the caller.
        /// </summary>
        private void ExecuteGuarded(Action action)
        {
            var closure = new ActionClosure();
            closure.action = action;
            try
            {
                closure.action.Invoke();
            }
            catch (ServerContactStorageFullException)
            {
                RaiseStorageFull(closure.Run);
            }
            catch (CannotChangeContactImageException ce)
            {
                ProxyHolder01.Invoke(serverSource, InstanceHolder0737.Invoke(ce));
                imageChangeFailedHandler?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The call is null-conditional, so with no subscriber the storage-full case ends here and
        /// the callback is not invoked.
        /// </summary>
        private void RaiseStorageFull(Action callback)
        {
            storageFullHandler?.Invoke(this, callback);
        }

        /// <summary>
        /// Updates the Outlook personal contact that MatchesPersonalContact pairs with the given
        /// contact. It does so only when an Outlook account also matches and Marker121 accepts it;
        /// each failed lookup returns without changing anything.
        /// </summary>
        private void SyncOutlookContact(ReadonlyContactData contact)
        {
            var closure = new PersonalContactClosure();
            closure.contact = contact;
            closure.personalContact = SingletonHolder0253.Invoke(OutlookSource).FirstOrDefault(closure.MatchesPersonalContact);
            if (closure.personalContact == null)
                return;
            OutlookSourceAccountData account = Sentinel1073.Invoke(OutlookSource).FirstOrDefault(closure.MatchesAccount);
            if (account == null || !Marker121.Invoke(account))
                return;
            StaticHolder051.Invoke(closure.personalContact, Marker005.Invoke(closure.contact));
            ProxyHolder02.Invoke(closure.personalContact, InstanceHolder0195.Invoke(closure.contact));
            // The phone-number step runs only when SingletonHolder0743 yields a value. If none of
            // the personal contact's numbers matches, a trace message is written and the updates
            // already made stay in place.
            if (SingletonHolder0743.Invoke(closure.contact) == null)
                return;
            ReadonlyContactPhoneNumberData phoneNumber = InstanceHolder1129.Invoke(closure.personalContact).FirstOrDefault(closure.MatchesPhoneNumber);
            if (phoneNumber == null)
            {
                StaticHolder0932.Invoke(Trace.Instance, string.Format(EmbeddedStringTable.ReadString(1404942), SingletonHolder0743.Invoke(closure.contact)));
                return;
            }
            InstanceHolder1288.Invoke(closure.personalContact, phoneNumber);
        }

        private void SynchronizeSources(string name = null, bool flag = false)
        {
            Sentinel063.Invoke(Trace.Instance);
            if (!isCompatibilityMode)
                return;
            bool updated;
            // The loop reassigns hasPendingChanges from an embedded value before each
            // ProxyHolder03 call, so the loop repeats only when the field is true after that call.
            // Updated keeps only the result of the last pass.
            do
            {
                hasPendingChanges = EmbeddedBinaryReader.ReadInt32(422548) != 0;
                updated = ProxyHolder03.Invoke(serverSource, name);
                if (hasPendingChanges)
                {
                    ImportAccounts();
                }
            } while (hasPendingChanges);
            // Unless the server reported an update or the caller passed flag, none of the account
            // work below runs.
            if (!updated && !flag)
                return;
            if (databaseSource == null)
                return;
            // Order matters here. The sync data is computed from both sources before stale
            // accounts are removed and accounts are cleared, and ScheduleSync later receives the
            // value computed at that point.
            SetDefaultAccount();
            SaveServerSourceAccounts();
            SourceAccountSyncData syncData = Sentinel068.Call(InstanceHolder0054.Call(EmbeddedBinaryReader.ReadInt32(422552) != 0), databaseSource, serverSource);
            RemoveStaleAccounts();
            SyncSourceAccounts();
            PrepareOutlookAccounts();
            ImportOutlookContacts();
            InstanceHolder0927.Invoke(databaseSource, TimerService.Invoke(serverSource));
            InstanceHolder962.Invoke(databaseSource, InstanceHolder0905.Invoke(serverSource));
            InstanceHolder0353.Invoke(databaseSource);
            ScheduleSync(syncData);
            RefreshAccountProvider();
            if (isSyncRegistered)
            {
                StaticHolder0052.Invoke(this);
            }
            InstanceHolder1033.Invoke(Trace.Instance);
            // Both counts are taken after the whole sync, so analytics see the contacts that
            // remain once removals are done.
            InstanceHolder1216.Invoke(Analytics, CountServerContacts());
            ProxyHolder04.Invoke(Analytics, CountPrimaryAccountContacts());
        }

        private int CountServerContacts()
        {
            return Sentinel005.Invoke(StaticHolder1202.Invoke(serverSource)).Count();
        }

        /// <summary>
        /// Counts contacts in the first server account matching IsAccountTypeA. When no such
        /// account exists, it returns an embedded fallback value instead.
        /// </summary>
        private int CountPrimaryAccountContacts()
        {
            SourceAccountData account = OakMarker.Invoke(serverSource).FirstOrDefault(DelegateCache.Instance.IsAccountTypeA);
            IEnumerable<ContactData> contacts = account != null ? Sentinel005.Invoke(account) : null;

            return contacts?.Count() ?? EmbeddedBinaryReader.ReadInt32(422556);
        }

        /// <summary>
        /// Does nothing unless InstanceHolder0754 accepts this manager. The same check gates the
        /// server-side removals in SyncSourceAccounts and RemoveAccounts2.
        /// </summary>
        private void SaveServerSourceAccounts()
        {
            if (!InstanceHolder0754.Invoke(this))
                return;

            foreach (ServerSourceAccountData account in InstanceHolder07.Invoke(serverSource))
            {
                Sentinel09.Invoke(account, SingletonHolder1414.Call(account));
            }
        }

        /// <summary>
        /// Skips an Outlook account only when its database counterpart exists and DeviceFilter
        /// accepts it. Otherwise StaticHolder051 is called with null for every personal contact,
        /// the same call SyncOutlookContact makes with contact data.
        /// </summary>
        private void ImportOutlookContacts()
        {
            foreach (OutlookSourceAccountData account in Sentinel1073.Invoke(OutlookSource))
            {
                ReadonlySourceAccountData localAccount = FindAccount(databaseSource, account);
                if (localAccount != null && DeviceFilter.Invoke(localAccount))
                    continue;
                foreach (PersonalContactData contact in Marker029.Invoke(account))
                {
                    StaticHolder051.Invoke(contact, null);
                }
            }
        }

        private void SyncSourceAccounts()
        {
            if (!InstanceHolder011.Invoke(OutlookSource))
                return;

            // ToList runs the ShouldSyncAccount filter over all database accounts before any
            // contacts are removed. If no account qualifies, TriggerRefresh is not called.
            List<SourceAccountData> accounts = OakMarker.Invoke(databaseSource).Where(ShouldSyncAccount).ToList();
            if (!accounts.Any())
                return;

            foreach (SourceAccountData account in accounts)
            {
                // Controls are removed before the data, because RemoveAccountContacts reads the
                // account's contacts through ProxyHolder05.
                RemoveAccountContacts(account);
                RemoveAllContacts(account);
                if (InstanceHolder0754.Invoke(this))
                {
                    RemoveAllContacts(FindWritableAccount(serverSource, account));
                }
            }

            TriggerRefresh();
        }

        private void RemoveAccountContacts(ReadonlySourceAccountData account)
        {
            foreach (ReadonlyContactData contact in ProxyHolder05.Invoke(account))
            {
                RemoveContactControl(contact);
            }
        }

        /// <summary>
        /// ToList copies the contacts first, so removals through InstanceHolder742 do not alter the
        /// sequence being enumerated.
        /// </summary>
        private static void RemoveAllContacts(SourceAccountData account)
        {
            foreach (ContactData contact in Sentinel005.Invoke(account).ToList())
            {
                InstanceHolder742.Invoke(account, contact);
            }
        }

        /// <summary>
        /// An account qualifies only when it is active, has at least one contact and passes
        /// IsAccountEligible; otherwise an embedded constant decides. IsAccountEligible and
        /// IsAccountSyncable continue the same chain, each falling back to its own embedded value.
        /// </summary>
        private bool ShouldSyncAccount(SourceAccountData account)
        {
            if (IsAccountActive(account) && Sentinel005.Invoke(account).Any())
                return IsAccountEligible(account);
            return EmbeddedBinaryReader.ReadInt32(422560) != 0;
        }

        private static bool IsAccountActive(ReadonlySourceAccountData account)
        {
            // The account kind from Nebula is compared with an embedded value. On a match, the
            // InstanceHolder1082 result is compared with a second embedded value; otherwise a
            // third embedded value is returned.
            if ((int)Nebula.Invoke(account) == EmbeddedBinaryReader.ReadInt32(422564))
                return (InstanceHolder1082.Call(account) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(422568);
            return EmbeddedBinaryReader.ReadInt32(422572) != 0;
        }

        private bool IsAccountEligible(SourceAccountData account)
        {
            if (InstanceHolder0935.Invoke(account))
                return IsAccountSyncable(account);
            return EmbeddedBinaryReader.ReadInt32(422576) != 0;
        }

        private bool IsAccountSyncable(SourceAccountData account)
        {
            if (!SingletonHolder0954.Invoke(account))
                return (HasOutlookAccounts(account) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(422580);
            return EmbeddedBinaryReader.ReadInt32(422584) != 0;
        }

        private void RemoveStaleAccounts()
        {
            RemoveAccounts2(OakMarker.Invoke(databaseSource).Where(IsAccountUnique).ToList());
        }

        /// <summary>
        /// An account is picked when InstanceHolder0176 accepts its InstanceHolder0786 value, which
        /// returns an embedded constant. Otherwise it is picked when every server account differs
        /// under IsDifferentAccount. For example, with zero server accounts All returns true, so
        /// each such database account is picked.
        /// </summary>
        private bool IsAccountUnique(SourceAccountData account)
        {
            var closure = new SourceAccountClosure();
            closure.account = account;
            if (InstanceHolder0176.Call(InstanceHolder0786.Invoke(closure.account)))
                return EmbeddedBinaryReader.ReadInt32(422588) != 0;
            return OakMarker.Invoke(serverSource).All(closure.IsDifferentAccount);
        }

        private void RemoveAccounts2(IReadOnlyList<ReadonlySourceAccountData> accountsToRemove)
        {
            // An empty list returns at once, so no commit or refresh takes place.
            if (!accountsToRemove.Any())
                return;

            foreach (ReadonlySourceAccountData account in accountsToRemove)
            {
                var closure = new ReadonlyAccountClosure();
                closure.account = account;
                // the account may have left the database already (turning the Outlook sync off removes it): its tiles go all the same
                ProxyHolder05.Invoke(FindAccount(databaseSource, account) ?? account)
                    .Concat(userProxies.Contacts.Select(proxy => proxy.DataProxy).Where(contact => contact?.SourceAccount != null && closure.MatchesAccount(contact.SourceAccount)))
                    .ToList().ForEach(RemoveContactControl);
                // The account is removed from the database first, and then from the server only
                // when InstanceHolder0754 allows it.
                RemoveAccount(databaseSource, account);
                if (InstanceHolder0754.Invoke(this))
                {
                    RemoveAccount(serverSource, account);
                }
            }

            // InstanceHolder0353, the commit and the refresh run once after the whole batch, not
            // per account.
            InstanceHolder0353.Invoke(databaseSource);
            if (InstanceHolder0754.Invoke(this))
            {
                CommitDatasourceChanges();
            }
            TriggerRefresh();
        }

        private static void RemoveAccount(ReadonlyContactDatasourceSupportsAccountDeletion datasource, ReadonlySourceAccountData account)
        {
            // The source's own matching instance is deleted, not the passed object. When nothing
            // matches, nothing is deleted.
            ReadonlySourceAccountData existing = FindAccount(datasource, account);
            if (existing != null)
            {
                SelfHolder078.Invoke(datasource, existing);
            }
        }

        private static ReadonlySourceAccountData FindAccount(ReadonlyContactDatasource datasource, ReadonlySourceAccountData account)
        {
            var closure = new ReadonlyAccountClosure();
            closure.account = account;
            // Returns the first account in the datasource that MatchesAccount pairs with the given
            // one, or null when none matches.
            return SelfHolder136.Invoke(datasource).FirstOrDefault(closure.MatchesAccount);
        }

        private static SourceAccountData FindWritableAccount(ContactDatasource datasource, ReadonlySourceAccountData account)
        {
            // A null result passes through the cast. A non-null result that is not a
            // SourceAccountData throws InvalidCastException.
            return (SourceAccountData)FindAccount(datasource, account);
        }

        private void SetDefaultAccount()
        {
            // Whether the first IsAccountTypeB account has contacts, compared with an embedded
            // value, decides whether SingletonHolder0432 is applied with Configuration.Instance
            // and committed. With no such account, another embedded value decides.
            SourceAccountData account = OakMarker.Invoke(databaseSource).FirstOrDefault(DelegateCache.Instance.IsAccountTypeB);
            bool shouldReset;
            if (account == null)
            {
                shouldReset = EmbeddedBinaryReader.ReadInt32(422592) != 0;
            }
            else
            {
                shouldReset = (Sentinel005.Invoke(account).Any() ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(422596);
            }
            if (!shouldReset)
                return;
            SingletonHolder0432.Invoke(serverSource, Configuration.Instance);
            CommitDatasourceChanges();
        }

        private void ScheduleSync(SourceAccountSyncData syncData)
        {
            var closure = new SyncClosure();
            closure.manager = this;
            closure.syncData = syncData;
            // The manager and the sync data are packed into a SyncClosure, and its Run method is
            // handed to SingletonHolder0585; the scheduled work happens whenever that callback is
            // invoked.
            SingletonHolder0585.Invoke(this, closure.Run);
        }
    }
}
