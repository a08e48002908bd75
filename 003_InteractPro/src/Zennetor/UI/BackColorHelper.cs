using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Background colours of the sync upgrade form.
    /// </summary>
    public static class BackColorHelper
    {
        public static readonly Color White = Color.FromArgb(255, 255, 255);
    }
}
