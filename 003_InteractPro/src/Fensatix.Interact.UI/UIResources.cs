using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Pictures of the dial box button (blank placeholders).
    /// </summary>
    public static class UIResources
    {
        public static Bitmap T9_24Dial => PlaceholderArt.GetImage("T9_24Dial", 24);
        public static Bitmap T9_24DialD => PlaceholderArt.GetImage("T9_24DialD", 24);
        public static Bitmap T9_24DialPressed => PlaceholderArt.GetImage("T9_24DialPressed", 24);
    }
}
