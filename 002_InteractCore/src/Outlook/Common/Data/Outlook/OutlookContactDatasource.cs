using Fensatix.Interact.Data.Contacts;
using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Data.Outlook
{
    /// <summary>
    /// <see cref="ContactDatasource"/> implementation for Microsoft Outlook Contacts integration.
    /// </summary>
    public interface OutlookContactDatasource : ReadonlyContactDatasourceSupportsAccountDeletion
    {
        /// <summary>
        /// Event called when one or more outlook contacts are updated
        /// </summary>
        event EventHandler ContactsUpdated;

        /// <summary>
        /// Event called when one or more outlook contacts are added
        /// </summary>
        event EventHandler<PersonalContactData> ContactAddedDuringSync;

        /// <summary>
        /// Event fired when we start to sync with the phone
        /// </summary>
        event EventHandler ActivityStarted;

        /// <summary>
        /// Event fired when we finish syncing with the phone
        /// </summary>
        event EventHandler ActivityEnded;

        /// <summary>
        /// Fired when the outlook access error status changes.
        /// </summary>
        event EventHandler OutlookAccessErrorStatusChanged;

        /// <summary>
        /// The current <see cref="PersonalContactData"/> objects.
        /// </summary>
        IEnumerable<PersonalContactData> PersonalContacts { get; }

        /// <summary>
        /// The current <see cref="OutlookSourceAccountData"/> objects.
        /// </summary>
        IEnumerable<OutlookSourceAccountData> OutlookSourceAccounts { get; }

        /// <summary>
        /// Indicates whether this datasource has enough information to properly
        /// expose the <see cref="ContactDatasource"/> members.  This should always
        /// be true in the current design, as we block initialization until Outlook is
        /// loaded since it is so fast, but is here just to be safe.
        /// </summary>
        bool Ready { get; }

        /// <summary>
        /// Whether or not we've previously had an error attempting to read outlook's data.
        /// When this goes true all the use_outlook_contacts settings for outlook source
        /// accounts will be reset to false and we will stop trying to do outlook interop until
        /// the next time this contacts datasource is initialized.
        /// </summary>
        bool OutlookAccessError { get; }

        /// <summary>
        /// Initialize this datasource, triggering outlook interop to begin the process of espying on
        /// the outlook contacts database.  This can potentially trigger Microsoft Outlook to pop up
        /// asking "this program is attempting to access your contacts, continue?"
        /// </summary>
        void Initialize();

        /// <summary>
        /// Merge persistent data with the current outlook source account data.
        /// </summary>
        void MergePersistantData();

        /// <summary>
        /// Refreshes the data from the outlook configuration
        /// </summary>
        void Refresh();

        /// <summary>
        /// Shut down the outlook datasource (clean up connection to interop handlers, etc)
        /// </summary>
        void Shutdown();
    }
}
