using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Outlook-like colours of the appointment synchronization settings.
    /// </summary>
    public static class OutlookColorScheme
    {
        public static readonly Color GrayOutText = Color.FromArgb(166, 166, 166);
        public static readonly Color NavyBackground = Color.FromArgb(31, 56, 100);
        public static readonly Color NavyHighlight = Color.FromArgb(46, 77, 123);
        public static readonly Color WhiteTextToPairWithNavy = Color.FromArgb(255, 255, 255);
    }
}
