using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the dashboard items.
    /// </summary>
    public static class DashboardColors
    {
        public static readonly ColorResource MidGrey = new ColorResource(Color.FromArgb(122, 122, 122));
        public static readonly ColorResource White = new ColorResource(Color.FromArgb(255, 255, 255));
    }
}
