using System;
using System.Collections.Generic;
using System.Linq;

using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// The small state holders the other parts of the contacts manager pass to their callbacks.
    /// </summary>
    public partial class ContactsMgr : UserSource, ContactInfoSource, ContactImporterExporter
    {
        /// <summary>An operation on the datasources that can be run again (after the server storage was freed).</summary>
        private sealed class ActionClosure
        {
            public Action action;

            internal void Run()
            {
                action();
            }
        }

        /// <summary>Matches an Interact contact with its Outlook contact, account and number.</summary>
        private sealed class PersonalContactClosure
        {
            public ReadonlyContactData contact;
            public PersonalContactData personalContact;

            internal bool MatchesPersonalContact(PersonalContactData candidate)
            {
                return candidate != null
                       && (candidate.SourceGuid == contact.OriginalSourceGuid || candidate.SourceGuid == contact.SourceGuid);
            }

            internal bool MatchesAccount(OutlookSourceAccountData account)
            {
                return account.PersonalContacts.Contains(personalContact);
            }

            internal bool MatchesPhoneNumber(ReadonlyContactPhoneNumberData number)
            {
                var defaultNumber = contact.DefaultNumber;
                return defaultNumber != null && string.Equals(number.PhoneNumber, defaultNumber.PhoneNumber, StringComparison.Ordinal);
            }
        }

        /// <summary>Tells the accounts that are not the given one.</summary>
        private sealed class SourceAccountClosure
        {
            public SourceAccountData account;

            internal bool IsDifferentAccount(ReadonlySourceAccountData other)
            {
                return other.Id != account.Id || !string.Equals(other.SourceName, account.SourceName, StringComparison.Ordinal);
            }
        }

        /// <summary>Finds the same account in another datasource.</summary>
        private sealed class ReadonlyAccountClosure
        {
            public ReadonlySourceAccountData account;

            internal bool MatchesAccount(ReadonlySourceAccountData other)
            {
                return other.Id == account.Id && string.Equals(other.SourceName, account.SourceName, StringComparison.Ordinal);
            }
        }

        /// <summary>Applies a synchronization result to the contact tiles.</summary>
        private sealed class SyncClosure
        {
            public ContactsMgr manager;
            public SourceAccountSyncData syncData;

            internal void Run()
            {
                manager.SyncAccountContacts(syncData);
            }
        }

        /// <summary>Finds an account by its id.</summary>
        private sealed class AccountSourceMatch
        {
            public ReadonlySourceAccountData account;

            internal bool MatchesAccountSource(ReadonlySourceAccountData other)
            {
                return other.Id == account.Id;
            }
        }

        /// <summary>Finds an account by its source name (the server numbers its accounts itself).</summary>
        private sealed class AccountSourceMatchAlt
        {
            public ReadonlySourceAccountData account;

            internal bool MatchesAccountSourceAlt(ReadonlySourceAccountData other)
            {
                return string.Equals(other.SourceName, account.SourceName, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>Saves a changed personal contact in the local contacts database.</summary>
        private sealed class SaveContactClosure
        {
            public ContactsMgr manager;
            public PersonalContactData contact;

            internal void SaveContact()
            {
                manager.SaveContactToDatabase(new ContactParameters(contact), null);
            }
        }

        /// <summary>Finds the Outlook account of a source account.</summary>
        private sealed partial class AccountFilter
        {
            public ReadonlySourceAccountData account;
        }

        /// <summary>The account predicates the synchronization passes around.</summary>
        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new DelegateCache();

            /// <summary>The server account of the user's own (personal) contacts.</summary>
            internal bool IsAccountTypeA(SourceAccountData account)
            {
                return account.Group == ContactGroup.Personal && account.IsAContactSourceFromThisDevice;
            }

            /// <summary>The local account of the user's personal contacts.</summary>
            internal bool IsAccountTypeB(SourceAccountData account)
            {
                return account.Group == ContactGroup.Personal;
            }
        }

        /// <summary>
        /// The source accounts seen by a client that does not use the server contacts: only the
        /// accounts of the local contacts database, which this client does not change on the server.
        /// </summary>
        private partial class PassiveAccountProvider
        {
            public event EventHandler OutlookStatusChanged
            {
                add { if (owner.outlookDatasource != null) owner.outlookDatasource.OutlookAccessErrorStatusChanged += value; }
                remove { if (owner.outlookDatasource != null) owner.outlookDatasource.OutlookAccessErrorStatusChanged -= value; }
            }

            public ContactActivityTracker ActivityTracker => owner.activityTracker;

            public IEnumerable<ReadonlySourceAccountData> SourceAccounts =>
                owner.databaseSource == null ? Enumerable.Empty<ReadonlySourceAccountData>() : owner.databaseSource.SourceAccounts.Cast<ReadonlySourceAccountData>().ToList();

            public bool? ShouldSyncFromOutlook
            {
                get { return owner.AllowContactsAccess; }
                set
                {
                    if (owner.AllowContactsAccess == value)
                        return;

                    owner.AllowContactsAccess = value;
                    owner.accountWorkQueue.PerformAction(owner.StartLoadFromOutlook);
                }
            }

            public void UpdateSourceAccountOptions(IDictionary<int, SourceAccountParameters> sourceAccountParameters)
            {
                owner.accountWorkQueue.PerformAction(() =>
                {
                    foreach (SourceAccountData account in owner.databaseSource.SourceAccounts.Where(a => sourceAccountParameters.ContainsKey(a.Id)))
                    {
                        SourceAccountParameters parameters = sourceAccountParameters[account.Id];
                        account.VisibleLocally = parameters.VisibleLocally;
                        account.SharedGlobally = parameters.SharedGlobally;
                        account.ImagesShared = parameters.ImagesShared;
                        account.SharingDecisionMade = parameters.SharingDecisionMade;
                    }

                    owner.databaseSource.Save();
                    RaiseAccountsChanged();
                });
            }

            public void RemoveAccounts(IReadOnlyList<ReadonlySourceAccountData> accounts)
            {
                owner.accountWorkQueue.PerformAction(() =>
                {
                    owner.RemoveAccounts2(accounts);
                    RaiseAccountsChanged();
                });
            }

            public void RaiseAccountsChanged()
            {
                owner.accountWorkQueue.PerformAction(() => AccountsChaged?.Invoke(this, EventArgs.Empty));
            }

            public void RefreshContacts()
            {
                owner.accountWorkQueue.PerformAction(owner.StartLoadFromOutlook);
            }

            public bool IsLocallyAvailableAccount(ReadonlySourceAccountData account)
            {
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
        }

        /// <summary>Resynchronizes the sources with the message a source reported.</summary>
        private sealed class DeferredNameUpdate
        {
            public ContactsMgr manager;
            public string name;
            public bool flag;

            internal void ApplyName()
            {
                manager.RefreshContactsLocked(name, flag);
            }
        }
    }
}
