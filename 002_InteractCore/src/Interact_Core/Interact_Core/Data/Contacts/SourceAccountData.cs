using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Editable source account of contacts
    /// </summary>
    public interface SourceAccountData : ReadonlySourceAccountData
    {
        new IEnumerable<ContactData> Contacts { get; }

        ContactData AddContact(ContactParameters parameters);
        void CommitChanges();
        void RemoveContact(ReadonlyContactData contactData);

        new bool SharingDecisionMade { get; set; }
        new bool SharedGlobally { get; set; }
        new bool VisibleLocally { get; set; }
        new bool ImagesShared { get; set; }
        new string DeviceName { get; set; }
        new string DeviceNameDescription { get; set; }

        // Whether the account's contacts are shown in the directory, used for caller id and searched
        bool ShowInDirectory { get; set; }
        bool UseForCallerId { get; set; }
        bool IsSearchable { get; set; }

        // How the account is backed up to and restored from the server
        bool Backup_ContactGroup { get; set; }
        bool Backup_LocalSynch { get; set; }
        bool Backup_Unsynchables { get; set; }
        bool Restore_ContactGroup { get; set; }
        bool Restore_RemoteSynch { get; set; }
        bool Restore_RemoteDelete { get; set; }
    }
}
