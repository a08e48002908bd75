using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the keyboard and mouse settings.
    /// </summary>
    public static class InteractVisualStyle
    {
        public static readonly Color LinkMainFormAccessible = Color.FromArgb(43, 87, 154);
        public static readonly Color PanelBackground = Color.FromArgb(255, 255, 255);
    }
}
