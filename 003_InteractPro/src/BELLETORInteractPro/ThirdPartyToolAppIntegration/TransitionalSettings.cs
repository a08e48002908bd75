using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the third-party troubleshooting section (in TransitionalSettings.resx).
    /// </summary>
    public static class TransitionalSettings
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from TransitionalSettings.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.TransitionalSettings", typeof(TransitionalSettings).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string SettingsExpandableSectionTitle => GetString("SettingsExpandableSectionTitle");
    }
}
