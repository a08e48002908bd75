/*
 * Read-only view of a contact source account: name, Id, group, contacts, and flags for sharing,
 * visibility and image sharing. SourceAccountData redeclares several of these with setters, and
 * ReadonlySourceAccountSupportsIdUpdate lets the Id be replaced from the server.
 */
using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Read-only source account of contacts
    /// </summary>
    public interface ReadonlySourceAccountData
    {
        string SourceName { get; }
        int Id { get; }
        IEnumerable<ReadonlyContactData> Contacts { get; }
        ContactGroup Group { get; }
        bool SharingDecisionMade { get; }
        bool SharedGlobally { get; }
        bool VisibleLocally { get; }
        bool ImagesShared { get; }
        bool IsSourceAccountOptionProvider { get; }
        int PossiblyWrongContactCount { get; }
        bool UseAsContactSource { get; }
        string DeviceName { get; }
        string DeviceNameDescription { get; }
        bool IsAContactSourceFromThisDevice { get; }
    }
}
