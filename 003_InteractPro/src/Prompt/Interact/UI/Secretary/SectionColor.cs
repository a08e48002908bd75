using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the settings sections.
    /// </summary>
    public static class SectionColor
    {
        public static readonly Color SectionAccentTextColor = Color.FromArgb(122, 122, 122);
        public static readonly Color SectionBackgroundColor = Color.FromArgb(255, 255, 255);
        public static readonly Color SectionHeaderTextColor = Color.FromArgb(38, 38, 38);
    }
}
