using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the third-party program settings.
    /// </summary>
    public static class ThemeColors
    {
        public static readonly Color LabelForeColor = Color.FromArgb(51, 51, 51);
        public static readonly Color PanelBackColor = Color.FromArgb(243, 243, 243);
        public static readonly Color PanelBackground = Color.FromArgb(255, 255, 255);
        public static readonly Color TextBoxBackColor = Color.FromArgb(255, 255, 255);
        public static readonly Color TextBoxBorderColor = Color.FromArgb(171, 171, 171);
        public static readonly Color TextBoxForeColor = Color.FromArgb(38, 38, 38);
    }
}
