namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Read-only source account whose id can be updated from the server
    /// </summary>
    public interface ReadonlySourceAccountSupportsIdUpdate : ReadonlySourceAccountData
    {
        void UpdateIdFromServer(int id);
    }
}
