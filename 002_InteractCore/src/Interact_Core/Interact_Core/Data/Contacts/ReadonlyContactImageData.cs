/*
 * Adds a has-image flag and local and server identifiers to image bytes.
 */
namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Read-only contact image
    /// </summary>
    public interface ReadonlyContactImageData : CommonContactImageFormat
    {
        bool HasImage { get; }
        string UniqueId { get; }
        string ServerId { get; }
    }
}
