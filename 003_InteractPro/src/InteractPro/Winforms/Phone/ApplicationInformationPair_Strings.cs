using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the appearance selection form (in ApplicationInformationPair_Strings.resx).
    /// </summary>
    public static class ApplicationInformationPair_Strings
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from ApplicationInformationPair_Strings.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.ApplicationInformationPair_Strings", typeof(ApplicationInformationPair_Strings).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string Title => GetString("Title");
    }
}
