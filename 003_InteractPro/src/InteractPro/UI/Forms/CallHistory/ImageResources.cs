using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Pictures of the call history (blank placeholders).
    /// </summary>
    public static class ImageResources
    {
        public static Bitmap DefaultContact => PlaceholderArt.GetImage("DefaultContact", 48);
    }
}
