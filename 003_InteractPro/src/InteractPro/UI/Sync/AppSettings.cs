using System.Drawing;

namespace Fensatix.Interact.Core
{
    /// <summary>
    /// Colours of the settings pages.
    /// </summary>
    public static class AppSettings
    {
        public static class UiColors
        {
            public static readonly Color ClientArea = Color.FromArgb(255, 255, 255);
        }
    }
}
