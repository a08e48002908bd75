using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the branded forms' buttons (in BrandedFormResources.resx).
    /// </summary>
    public static class BrandedFormResources
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from BrandedFormResources.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.BrandedFormResources", typeof(BrandedFormResources).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string Cancel => GetString("Cancel");
    }
}
