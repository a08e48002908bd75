using System.Drawing;

namespace Fensatix.Interact.Framework
{
    /// <summary>
    /// Colours of the settings sections of the synchronization options.
    /// </summary>
    public static class ColorTranslator
    {
        public static readonly Color SettingsOptionText = Color.FromArgb(51, 51, 51);
        public static readonly Color SettingsOptionsPanelForeground = Color.FromArgb(38, 38, 38);
        public static readonly Color SettingsOptionsPanelBackground = Color.FromArgb(255, 255, 255);
        public static readonly Color SettingsSectionTitle = Color.FromArgb(51, 51, 51);
        public static readonly Color Transparent = Color.Transparent;
    }
}
