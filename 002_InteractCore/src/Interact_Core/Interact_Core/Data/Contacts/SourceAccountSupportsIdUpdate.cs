namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Source account whose id can be set from the one the server gave it
    /// </summary>
    public interface SourceAccountSupportsIdUpdate : SourceAccountData, ReadonlySourceAccountSupportsIdUpdate
    {
    }
}
