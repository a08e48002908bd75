using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Pictures of a person (blank placeholders).
    /// </summary>
    public static class FensatixImages
    {
        public static Bitmap LargeCircledPersonImage => PlaceholderArt.GetImage("LargeCircledPersonImage", 48);
        public static Bitmap LargePersonAvatar => PlaceholderArt.GetImage("LargePersonAvatar", 48);
        public static Bitmap LargePersonImage => PlaceholderArt.GetImage("LargePersonImage", 48);
    }
}
