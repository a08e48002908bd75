using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Font sizes of the contact buttons at each density.
    /// </summary>
    public static class GraphicsHelpers
    {
        public const float SettingsFormButtonSmallFontSize = 8.25f;
        public const float SettingsFormButtonNormalFontSize = 9f;
        public const float SettingsFormButtonLargeFontSize = 9.75f;
        public const float SettingsFormButtonExtraLargeFontSize = 11.25f;
    }
}
