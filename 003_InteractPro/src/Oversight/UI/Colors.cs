using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the dialogs of the light theme.
    /// </summary>
    public static class Colors
    {
        public static readonly Color BackgroundColor = Color.FromArgb(255, 255, 255);
        public static readonly Color BrandColor = Color.FromArgb(245, 128, 37);
        public static readonly Color ButtonColor = Color.FromArgb(243, 243, 243);
        public static readonly Color CheckBoxFore = Color.FromArgb(51, 51, 51);
        public static readonly Color ControlAccent = Color.FromArgb(243, 243, 243);
        public static readonly Color DarkGray = Color.FromArgb(89, 89, 89);
        public static readonly Color DefaultFore = Color.FromArgb(51, 51, 51);
        public static readonly Color DialogBG = Color.FromArgb(255, 255, 255);
        public static readonly Color DialogButtonPanelBackground = Color.FromArgb(243, 243, 243);
        public static readonly Color FormBackground = Color.FromArgb(255, 255, 255);
        public static readonly Color FormForeground = Color.FromArgb(38, 38, 38);
        public static readonly Color LightColor = Color.FromArgb(255, 255, 255);
        public static readonly Color LightLightGray = Color.FromArgb(247, 247, 247);
        public static readonly Color MetroGray = Color.FromArgb(122, 122, 122);
        public static readonly Color Text = Color.FromArgb(51, 51, 51);
        public static readonly Color TextColor = Color.FromArgb(60, 60, 60);
    }
}
