using Fensatix.Interact.UI;

namespace Fensatix.Interact.SI.Branding
{
    /// <summary>
    /// Whether the forms show the brand's panel: they do when the theme carries a logo.
    /// </summary>
    public sealed class BrandingData
    {
        private static readonly BrandingData instance = new BrandingData();

        private BrandingData()
        {
        }

        public static BrandingData Instance
        {
            get { return instance; }
        }

        public bool DisplayBranding
        {
            get { return ThemeSupport.HasLogoImage; }
        }
    }
}
