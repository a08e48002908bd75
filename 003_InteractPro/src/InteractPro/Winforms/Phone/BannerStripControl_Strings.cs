using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the banner strip of the appearance selection form.
    /// </summary>
    public static class BannerStripControl_Strings
    {
        public static readonly Color ForeColor = Color.FromArgb(43, 87, 154);
    }
}
