using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the number selector.
    /// </summary>
    public static class AColors
    {
        public static readonly Color DarkSubBorder = Color.FromArgb(243, 243, 243);
        public static readonly Color LightText = Color.FromArgb(89, 89, 89);
    }
}
