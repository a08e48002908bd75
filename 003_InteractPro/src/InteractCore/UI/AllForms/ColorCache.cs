using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours of the contact image form.
    /// </summary>
    public class ColorCache
    {
        private ColorCache()
        {
        }

        public static readonly ColorCache Instance = new ColorCache();

        public Color BackgroundColor() => Color.White;
        public Color ControlBaseDark() => Color.FromArgb(243, 243, 243);
    }
}
