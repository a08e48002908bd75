namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// How the contacts of a source are merged into a datasource: whether the user's own
    /// settings of a contact (favourite, default number, notify on park) are taken from the source.
    /// </summary>
    public sealed class ContactSyncOptions
    {
        private readonly bool syncUserPreferences;

        public ContactSyncOptions(bool syncUserPreferences)
        {
            this.syncUserPreferences = syncUserPreferences;
        }

        public bool SyncUserPreferences
        {
            get { return syncUserPreferences; }
        }

        /// <summary>
        /// Merges every source account of the source into the destination datasource.
        /// </summary>
        /// <returns>The contacts added, modified and removed in the destination.</returns>
        public SourceAccountSyncData Compare(ContactDatasource dest, ReadonlyContactDatasource source)
        {
            return new ContactDatasourceSynchronizer(syncUserPreferences).Sync(dest, source);
        }

        /// <summary>
        /// Merges one source account into an existing account of the destination.
        /// </summary>
        /// <returns>The contacts added, modified and removed in the destination account.</returns>
        public SourceAccountSyncData Compare(SourceAccountData dest, ReadonlySourceAccountData source)
        {
            return new ContactDatasourceSynchronizer(syncUserPreferences).Sync(dest, source);
        }
    }
}
