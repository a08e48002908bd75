using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the synchronization overrides (in StringsInclude.resx).
    /// </summary>
    public static class StringsInclude
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from StringsInclude.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.StringsInclude", typeof(StringsInclude).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string SETTINGS_SYNC_OVERRIDES_GOOGLE_LABEL => GetString("SETTINGS_SYNC_OVERRIDES_GOOGLE_LABEL");
        public static string SETTINGS_SYNC_OVERRIDES_HEADER => GetString("SETTINGS_SYNC_OVERRIDES_HEADER");
        public static string SETTINGS_SYNC_OVERRIDES_HEADER_TOP => GetString("SETTINGS_SYNC_OVERRIDES_HEADER_TOP");
        public static string SETTINGS_SYNC_OVERRIDES_MAC_LABEL => GetString("SETTINGS_SYNC_OVERRIDES_MAC_LABEL");
        public static string SETTINGS_SYNC_OVERRIDES_OUTLOOK_LABEL => GetString("SETTINGS_SYNC_OVERRIDES_OUTLOOK_LABEL");
    }
}
