namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Read-only contact that knows whether its image changed since it was last sent to the server
    /// </summary>
    public interface ReadonlyContactDataWithDirtyFlag : ReadonlyContactData
    {
        bool ImageDirty { get; }
    }
}
