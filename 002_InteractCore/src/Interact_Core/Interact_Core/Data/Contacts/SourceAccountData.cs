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
    }
}
