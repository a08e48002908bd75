using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the account settings form.
    /// </summary>
    public static class ColorConstants
    {
        public static readonly Color DarkGrayTextColor = Color.FromArgb(64, 64, 64);
        public static readonly Color GrayBackgroundColor = Color.FromArgb(243, 243, 243);
        public static readonly Color LightPurpleColor = Color.FromArgb(123, 94, 167);
        public static readonly Color MediumColor = Color.FromArgb(89, 89, 89);
        public static readonly Color ModalBarColor = Color.FromArgb(255, 255, 255);
    }
}
