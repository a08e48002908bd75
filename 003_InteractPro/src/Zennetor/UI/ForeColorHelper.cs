using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Text colours of the sync upgrade form (white text on the brand colour).
    /// </summary>
    public static class ForeColorHelper
    {
        public static readonly Color White = Color.FromArgb(255, 255, 255);
    }
}
