using Fensatix.Interact.Data.Contacts;
using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Data.Outlook
{
    public interface OutlookSourceAccountData : ReadonlySourceAccountSupportsIdUpdate
    {
        string MAC { set; }
        string User { set; }

        /// <summary>
        /// The contacts for this source account
        /// </summary>
        IEnumerable<PersonalContactData> PersonalContacts { get; }

        /// <summary>
        /// Exposes public GET and SET for whether the source account is shared globally
        /// </summary>
        new bool SharedGlobally { get; set; }

        /// <summary>
        /// Exposes public GET and SET for whether the source account is visible locally
        /// </summary>
        new bool VisibleLocally { get; set; }

        /// <summary>
        /// Whether this source account should be kept
        /// </summary>
        bool ShouldKeep { get; }

        /// <summary>
        /// Whether this source account is managed locally
        /// </summary>
        bool ManagedLocally { get; set; }

        /// <summary>
        /// Whether the account's contacts are shown in the directory, used for caller id and searched
        /// </summary>
        bool ShowInDirectory { get; set; }
        bool UseForCallerId { get; set; }
        bool IsSearchable { get; set; }

        /// <summary>
        /// Event that gets fired when contacts are updated
        /// </summary>
        event EventHandler ContactsUpdated;

        /// <summary>
        /// Event that gets fired when contacts are added
        /// </summary>
        event EventHandler<PersonalContactData> ContactAddedDuringSync;

        /// <summary>
        /// Merge in the persistent data.
        /// </summary>
        void MergePersistantData();

        /// <summary>
        /// Reload outlook contact data.
        /// </summary>
        void Refresh();
    }
}
