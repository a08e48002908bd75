using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the audio and Do Not Disturb dialog.
    /// </summary>
    public static class Skin
    {
        public static readonly Color InteractEnabledColor = Color.FromArgb(51, 51, 51);
        public static readonly Color SectionColor = Color.FromArgb(255, 255, 255);
        public static readonly Color UtilityColor = Color.FromArgb(122, 122, 122);
    }
}
