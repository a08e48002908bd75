using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The colours of the settings controls.
    /// </summary>
    public class ColorHelper
    {
        private ColorHelper()
        {
        }

        public static readonly ColorHelper Instance = new ColorHelper();

        public Color ActiveCaption => SystemColors.ActiveCaption;
        public Color ColorBlack => Color.Black;
        public Color ColorGray38 => Color.FromArgb(97, 97, 97);
        public Color ColorGray65 => Color.FromArgb(166, 166, 166);
        public Color ColorGray85 => Color.FromArgb(217, 217, 217);
        public Color ColorWhiteSmoke => Color.WhiteSmoke;
        public Color ControlText => SystemColors.ControlText;
        public Color DarkBlue => Color.FromArgb(43, 87, 154);
        public Color Highlight => SystemColors.Highlight;
        public Color PrimaryColor => Color.FromArgb(43, 87, 154);
        public Color Shadow => Color.FromArgb(160, 160, 160);
        public Color ThreeDLightShadow => SystemColors.ControlLight;
        /// <summary>The background of the keyboard shortcut settings, behind their control-text labels.</summary>
        public Color ThreeDText => SystemColors.Window;
        public Color WindowText => SystemColors.WindowText;
    }
}
