/*
 * Contract for listing contact source accounts, changing their options, removing them and
 * refreshing contacts. It raises events for account and Outlook status changes and checks where an
 * account is available or managed.
 */
using System;
using System.Collections.Generic;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.Data.Contacts.Outlook;

namespace Fensatix.Interact.UI
{
    public interface ContactSourceAccountProvider
    {
        event EventHandler AccountsChaged;
        event EventHandler OutlookStatusChanged;

        IEnumerable<ReadonlySourceAccountData> SourceAccounts { get; }
        /// <summary>
        /// Nullable, so null is a third state besides true and false.
        /// </summary>
        bool? ShouldSyncFromOutlook { get; set; }
        ContactActivityTracker ActivityTracker { get; }

        /// <summary>
        /// Options arrive keyed by integer.
        /// </summary>
        void UpdateSourceAccountOptions(IDictionary<int, SourceAccountParameters> sourceAccountParameters);

        void RemoveAccounts(IReadOnlyList<ReadonlySourceAccountData> account);

        /// <summary>
        /// Lets callers raise AccountsChaged themselves.
        /// </summary>
        void RaiseAccountsChanged();
        void RefreshContacts();

        bool IsLocallyAvailableAccount(ReadonlySourceAccountData account);
        bool IsLocallyManagedAccount(ReadonlySourceAccountData account);
        string GetAccountAvailabilityMessage(ReadonlySourceAccountData account);
    }
}
