using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the third-party rule list.
    /// </summary>
    public static class ColorSettings
    {
        public static readonly ColorResource Background = new ColorResource(Color.FromArgb(255, 255, 255));
        public static readonly ColorResource ConfigAreaBackground = new ColorResource(Color.FromArgb(243, 243, 243));
        public static readonly ColorResource GeneralText = new ColorResource(Color.FromArgb(51, 51, 51));
    }
}
