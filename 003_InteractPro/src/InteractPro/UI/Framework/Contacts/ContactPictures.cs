using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Pictures of contacts by size, place and state (blank placeholders).
    /// </summary>
    public static class ContactPictures
    {
        public static Bitmap largeofficeoffline => PlaceholderArt.GetImage("largeofficeoffline", 48);
        public static Bitmap largeofficeonline => PlaceholderArt.GetImage("largeofficeonline", 48);
        public static Bitmap largephoneoffline => PlaceholderArt.GetImage("largephoneoffline", 48);
        public static Bitmap largephoneonline => PlaceholderArt.GetImage("largephoneonline", 48);
        public static Bitmap mediumofficeoffline => PlaceholderArt.GetImage("mediumofficeoffline", 32);
        public static Bitmap mediumofficeonline => PlaceholderArt.GetImage("mediumofficeonline", 32);
        public static Bitmap mediumphoneoffline => PlaceholderArt.GetImage("mediumphoneoffline", 32);
        public static Bitmap mediumphoneonline => PlaceholderArt.GetImage("mediumphoneonline", 32);
        public static Bitmap smallofficeoffline => PlaceholderArt.GetImage("smallofficeoffline", 16);
        public static Bitmap smallofficeonline => PlaceholderArt.GetImage("smallofficeonline", 16);
        public static Bitmap smallphoneoffline => PlaceholderArt.GetImage("smallphoneoffline", 16);
        public static Bitmap smallphoneonline => PlaceholderArt.GetImage("smallphoneonline", 16);
    }
}
