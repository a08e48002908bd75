namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Read-only source of contacts whose source accounts can be deleted
    /// </summary>
    public interface ReadonlyContactDatasourceSupportsAccountDeletion : ReadonlyContactDatasource
    {
        void DeleteSourceAccount(ReadonlySourceAccountData source);
    }
}
