using System.Drawing;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Limits of contact data.
    /// </summary>
    public static class Consts
    {
        /// <summary>Image data of this many bytes or fewer is no image</summary>
        public const int MIN_IMAGE_SIZE = 0;
    }
}
