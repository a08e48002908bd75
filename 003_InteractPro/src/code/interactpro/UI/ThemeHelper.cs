using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the search flyout.
    /// </summary>
    public class ThemeHelper
    {
        private ThemeHelper()
        {
        }

        public static readonly ThemeHelper Instance = new ThemeHelper();

        public ThemeColorSet Colors { get; } = new ThemeColorSet();

        public sealed class ThemeColorSet
        {
            public Color CANVAS_SLIGHT_DARK => Color.FromArgb(240, 240, 240);
        }
    }
}
