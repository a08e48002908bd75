namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Common read access to the image of a contact
    /// </summary>
    public interface CommonContactImageFormat
    {
        byte[] Bytes { get; }
    }
}
