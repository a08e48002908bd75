using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the third-party rules by key (in LocalizationHelper.resx).
    /// </summary>
    public static class LocalizationHelper
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from LocalizationHelper.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.LocalizationHelper", typeof(LocalizationHelper).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        /// <summary>The text of a key; the key itself when none is known</summary>
        public static string Localize(string key)
        {
            return GetString(key);
        }
    }
}
