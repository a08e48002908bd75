/*
 * Part of ContactsMgr that reconciles contact accounts across databaseSource, legacySource,
 * OutlookSource and serverSource. SyncAccounts compares the database with the legacy source and,
 * when they differ, commits the database and queues the differences. RefreshOutlookContacts
 * refreshes OutlookSource, then SyncOutlookAccounts runs a fixed sequence: PrepareOutlookAccounts
 * sets account options and starts executionThread, SyncOutlookChanges pairs Outlook folders with
 * server accounts, CommitAccountChanges compares the database with OutlookSource and schedules
 * sync, and MergeContacts binds contact proxies and drops stale ones. Many return values and
 * option flags come from EmbeddedBinaryReader.ReadInt32 at fixed offsets and count as true when
 * nonzero.
 */
using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Utility;
using Singletons;
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Data.Contacts
{
    public partial class ContactsMgr : UserSource, ContactInfoSource, ContactImporterExporter
    {
        /// <summary>
        /// CheckLegacyAccount runs first, so its possible export of configuration to legacySource
        /// happens before the comparison. CurrentUser is exported only when SyncLocalDatasource is
        /// set and the data is not imported. The comparison itself runs on every call.
        /// </summary>
        private void SyncAccounts()
        {
            Trace.Instance.debug("Entered ContactsMgr.importExternalContactSources");
            bool legacyDataValid = CheckLegacyAccount();

            if (databaseSource.SyncLocalDatasource)
            {
                if (!IsImportedData)
                {
                    User u = CurrentUser;
                    legacySource.Export(u);
                    // The flag is reset only after the export finishes, so a failing Export leaves
                    // SyncLocalDatasource unchanged.
                    databaseSource.SyncLocalDatasource = EmbeddedBinaryReader.ReadInt32(422432) != 0;
                }
            }
            var result = new ContactSyncOptions(legacyDataValid).Compare(databaseSource, legacySource);
            // An empty comparison returns here, so CommitChanges and QueueAccountSync run only
            // when at least one difference was found.
            if (!result.Any())
                return;

            Trace.Instance.debug("ContactsMgr.importExternalContactSources: Finished getting External Contacts");
            databaseSource.CommitChanges();

            Trace.Instance.debug("ContactsMgr.importExternalContactSources: Updating Cached Contacts");
            QueueAccountSync(result);
        }

        /// <summary>
        /// Finds the legacy account whose AccountID is the literal "UUID"; if there is none, an
        /// embedded value stands in for its AccountType. There are three exits: a type equal to
        /// another embedded value logs and returns; a database account of that type holding at
        /// least one contact returns; otherwise Configuration.Instance is exported to legacySource
        /// before returning.
        /// </summary>
        private bool CheckLegacyAccount()
        {
            var currentLegacyData = legacySource.GetSourceAccounts();

            var legacyAccount = currentLegacyData.FirstOrDefault(c => c.AccountID == "UUID");
            int accountType = legacyAccount == null
                ? EmbeddedBinaryReader.ReadInt32(422436)
                : legacyAccount.AccountType;

            if (accountType == EmbeddedBinaryReader.ReadInt32(422440))
            {
                Trace.Instance.write("ContactsMgr.getIsOutlookDataAvailable: Outlook contacts found, but missing UUID.", new object[EmbeddedBinaryReader.ReadInt32(422444)]);
                return EmbeddedBinaryReader.ReadInt32(422448) != 0;
            }

            // Matches on AccountType alone, so when several database accounts share the type, only
            // the first is checked for contacts.
            SourceAccountData databaseAccount = databaseSource.GetSourceAccounts().FirstOrDefault(each => each.AccountType == accountType);
            if (databaseAccount != null && databaseAccount.Contacts.Any())
            {
                return EmbeddedBinaryReader.ReadInt32(422452) != 0;
            }

            legacySource.Export(Interact.Data.Configuration.Instance);
            return EmbeddedBinaryReader.ReadInt32(422456) != 0;
        }

        private void ProcessLegacyContacts()
        {
            // Uses the opposite filter to CheckLegacyAccount and takes the first account whose ID
            // is not "UUID"; with no such account nothing is processed.
            ReadonlySourceAccountData legacyAccount = legacySource.GetSourceAccounts().FirstOrDefault(c => c.AccountID != "UUID");
            if (legacyAccount == null)
                return;

            // ToList copies the contacts first, so UpdateLegacyContact runs over a snapshot rather
            // than the live sequence.
            legacyAccount.Contacts.ToList().ForEach(UpdateLegacyContact);
        }

        private bool RefreshOutlookContacts()
        {
            Trace.Instance.indent();
            if (!this.IsOutlookSyncEnabled())
                return EmbeddedBinaryReader.ReadInt32(422460) != 0;

            Trace.Instance.debug("ContactsMgr::retrieveContactsWithUI");
            OutlookSource.Refresh();

            if (!OutlookSource.GetSourceAccounts().Any())
            {
                // When Refresh yields no accounts, OutlookSyncPending is set from an embedded
                // value and the method returns without touching server accounts.
                OutlookSyncPending = EmbeddedBinaryReader.ReadInt32(422464) != 0;
                return EmbeddedBinaryReader.ReadInt32(422468) != 0;
            }

            // This availability value is read before SaveServerSourceAccounts and is passed
            // unchanged to both SyncOutlookChanges and CommitAccountChanges.
            var outlookDataAvailable = IsOutlookDataAvailable();
            SaveServerSourceAccounts();
            Trace.Instance.unindent();

            var result = SyncOutlookAccounts(outlookDataAvailable);
            if (result)
            {
                // Analytics are logged only on success: the account count and the sum of
                // ContactCount, e.g. accounts with 10 and 5 contacts log 2 and 15.
                AnalyticsMgr.logEvent(Analytics, OutlookSource.GetSourceAccounts().Count());
                AnalyticsMgr.logContactCount(Analytics, OutlookSource.GetSourceAccounts().Sum(source => source.ContactCount));
            }

            return result;
        }

        /// <summary>
        /// Returns CommitAccountChanges's result, but MergeContacts runs whatever that result is,
        /// and it runs after the commit so it sees the committed database accounts.
        /// </summary>
        private bool SyncOutlookAccounts(bool outlookDataIsAvailable)
        {
            if (!OutlookSource.IsAvailable)
            {
                Trace.Instance.debug(EmbeddedStringTable.ReadString(1404510));
                return EmbeddedBinaryReader.ReadInt32(422472) != 0;
            }

            PrepareOutlookAccounts();
            SyncOutlookChanges(outlookDataIsAvailable);
            // the Outlook folders have their accounts now: the other accounts are no longer taken for Outlook's
            OutlookSyncPending = false;
            var result = CommitAccountChanges(outlookDataIsAvailable);
            MergeContacts();
            return result;
        }

        private void PrepareOutlookAccounts()
        {
            Trace.Instance.indent();
            // Options are applied to every Outlook account and AccountsChanged is raised before
            // executionThread starts with an embedded argument.
            ProcessOutlookAccounts(OutlookSource);
            executionThread.StartThread(EmbeddedBinaryReader.ReadInt32(422476));
            Trace.Instance.unindent();
        }

        private void MergeContacts()
        {
            // Only contacts from Personal accounts, or from accounts for which HasOutlookAccounts
            // holds, take part in matching and in keeping proxies.
            List<ContactData> contacts = databaseSource.GetSourceAccounts()
                .Where(each => each.ContactGroup == ContactGroup.Personal || HasOutlookAccounts(each))
                .SelectMany(each => each.Contacts)
                .ToList();

            foreach (ReadonlyContactData outlookContact in OutlookSource.GetSourceAccounts().SelectMany(each => each.Contacts))
            {
                // A match needs both AccountID and ContactID to be equal; an Outlook contact with
                // no match is only logged with its DisplayName and gets no binding.
                ContactData match = contacts.FirstOrDefault(cData => cData.AccountID == outlookContact.AccountID && cData.ContactID == outlookContact.ContactID);
                if (match == null)
                {
                    Trace.Instance.warn(EmbeddedStringTable.ReadString(1404553) + outlookContact.DisplayName + EmbeddedStringTable.ReadString(1404600));
                }
                else
                {
                    BindContactControl(match, EmbeddedBinaryReader.ReadInt32(422480) != 0);
                }
            }

            // ToList copies the proxies, so removing from fensatixProxies inside the loop does not
            // change the collection being enumerated. A proxy is kept only if some collected
            // contact's SourceGuid matches its unique ID.
            foreach (ContactControlProxy proxy in fensatixProxies.Contacts.ToList())
            {
                if (contacts.FirstOrDefault(cData => proxy.MatchesUniqueID(cData.SourceGuid)) == null)
                {
                    fensatixProxies.Remove(proxy);
                }
            }
        }

        private void ProcessOutlookAccounts(OutlookContactDatasource datasource)
        {
            foreach (OutlookSourceAccountData account in datasource.GetOutlookAccounts())
            {
                // In compatibility mode RestoreAccountOptions sets each account; otherwise the
                // three flags are set from embedded values.
                if (isCompatibilityMode)
                {
                    RestoreAccountOptions(account);
                }
                else
                {
                    account.ShowInDirectory = EmbeddedBinaryReader.ReadInt32(422484) != 0;
                    account.UseForCallerId = EmbeddedBinaryReader.ReadInt32(422488) != 0;
                    account.IsSearchable = EmbeddedBinaryReader.ReadInt32(422492) != 0;
                }
            }
            // Raised once after the loop, even when there are no Outlook accounts.
            RefreshAccountProvider();
        }

        private void RefreshAccountProvider()
        {
            SourceAccounts2.RaiseAccountsChanged();
        }

        /// <summary>
        /// Null means no writable account was found, which lets callers tell a missing account
        /// apart from ShowInDirectory being false.
        /// </summary>
        private static bool? GetAccountSetting(ContactDatasource datasource, ReadonlySourceAccountData account)
        {
            SourceAccountData sourceAccount = FindWritableAccount(datasource, account);
            if (sourceAccount == null)
                return null;

            return sourceAccount.ShowInDirectory;
        }

        /// <summary>
        /// Same lookup as GetAccountSetting, returning UseForCallerId instead.
        /// </summary>
        private static bool? GetAccountOption(ContactDatasource datasource, ReadonlySourceAccountData account)
        {
            SourceAccountData sourceAccount = FindWritableAccount(datasource, account);
            if (sourceAccount == null)
                return null;

            return sourceAccount.UseForCallerId;
        }

        private static bool? FindAccountFlag(ContactDatasource datasource, ReadonlySourceAccountData account)
        {
            // Unlike the two methods above, this matches on ContactAccountID against AccountID
            // alone rather than using FindWritableAccount.
            SourceAccountData sourceAccount = datasource.GetSourceAccounts().FirstOrDefault(each => each.ContactAccountID == account.AccountID);
            if (sourceAccount == null)
                return null;

            return sourceAccount.IsSearchable;
        }

        private bool CommitAccountChanges(bool outlookDataIsAvailable)
        {
            // The comparison is taken before SyncOutlookContact runs on the database contacts, so
            // the result reflects the state from before those calls.
            var result = new ContactSyncOptions(outlookDataIsAvailable).Compare(databaseSource, OutlookSource);
            if (!outlookDataIsAvailable)
            {
                databaseSource.GetContacts().ToList().ForEach(SyncOutlookContact);
            }

            if (!result.Any())
                return EmbeddedBinaryReader.ReadInt32(422536) != 0;

            Trace.Instance.debug(EmbeddedStringTable.ReadString(1404667));
            ScheduleSync(result);
            Trace.Instance.debug(EmbeddedStringTable.ReadString(1404752));
            databaseSource.CommitChanges();
            return EmbeddedBinaryReader.ReadInt32(422540) != 0;
        }

        private static SourceAccountData FindOrCreateAccount(ContactDatasource datasource,
                                                 ReadonlySourceAccountData contactsGroup)
        {
            // Matching needs both the account ID and ReadOnlyData, so a group with the same ID but
            // different ReadOnlyData gets a new stored account from StoreSource.
            SourceAccountData result = datasource.GetSourceAccounts().FirstOrDefault(each => each.ContactAccountID == contactsGroup.AccountID && each.ReadOnlyData == contactsGroup.ReadOnlyData) ??
                                UserSourceExtensions.StoreSource(datasource, BuildAccountParameters(contactsGroup));

            return result;
        }

        private static SourceAccountParameters BuildAccountParameters(ReadonlySourceAccountData contactsGroup)
        {
            // The constructor's ContactGroup comes from an embedded value; the ContactGroup
            // property is then set from contactsGroup below.
            var sourceAccountParameters = new SourceAccountParameters((ContactGroup)EmbeddedBinaryReader.ReadInt32(422544));
            sourceAccountParameters.ContactAccountID = contactsGroup.AccountID;
            sourceAccountParameters.DeviceName = contactsGroup.DeviceName;
            sourceAccountParameters.ImportSucceeded = contactsGroup.DbImportStatus;
            sourceAccountParameters.Name = contactsGroup.Name;
            sourceAccountParameters.ContactGroup = contactsGroup.ContactGroup;
            sourceAccountParameters.ReadOnlyData = contactsGroup.ReadOnlyData;
            sourceAccountParameters.IsDeleted = contactsGroup.IsDeleted;
            sourceAccountParameters.SharingDecisionMade = contactsGroup.SharingDecisionMade;
            sourceAccountParameters.VisibleLocally = contactsGroup.VisibleLocally;
            sourceAccountParameters.SharedGlobally = contactsGroup.SharedGlobally;
            sourceAccountParameters.ImagesShared = contactsGroup.ImagesShared;

            return sourceAccountParameters;
        }

        private void SyncOutlookChanges(bool outlookDataAvailable)
        {
            // Outside compatibility mode no server accounts are looked up, created or committed
            // here.
            if (!isCompatibilityMode)
                return;

            foreach (var contactsGroup in OutlookSource.GetOutlookAccounts())
            {
                var currentSource = FindOrCreateAccount(serverSource, contactsGroup);
                // the folder keeps the id the server gave its account
                if (currentSource.Id > 0 && currentSource.Id != contactsGroup.Id)
                    contactsGroup.UpdateIdFromServer(currentSource.Id);
                // The comparison runs after the Id update, so it sees the folder with the server's
                // Id.
                var contactStatus = new ContactSyncOptions(outlookDataAvailable).Compare(currentSource, contactsGroup);

                if (!outlookDataAvailable)
                {
                    currentSource.Contacts.ToList().ForEach(SyncOutlookContact);
                }

                // As this is the end of the loop body, an empty result only skips the trace; the
                // actual commit happens once after all groups.
                if (!contactStatus.

                    Any())
                    continue;


                Trace.Instance.debug("ContactsMgr.verifySkypeContacts: some contacts changed in the account a");
            }
            CommitDatasourceChanges();
        }

        private void CommitDatasourceChanges()
        {
            // serverSource is cast to ContactDatasource and its CommitChanges goes through
            // ExecuteGuarded instead of being called directly.
            ExecuteGuarded(((ContactDatasource)serverSource).CommitChanges);
        }
    }
}
