using System;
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
