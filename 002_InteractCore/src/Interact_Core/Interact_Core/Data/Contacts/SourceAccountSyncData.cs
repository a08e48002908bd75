using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Contacts added, modified and removed in a source account
    /// </summary>
    public interface SourceAccountSyncData
    {
        IEnumerable<ReadonlyContactData> AddedContacts { get; }
        IEnumerable<ReadonlyContactData> ModifiedContacts { get; }
        IEnumerable<ReadonlyContactData> RemovedContacts { get; }

        bool Any();
        SourceAccountSyncData MergeWith(SourceAccountSyncData other);
    }
}
