using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the contact list errors (in Localizer.resx).
    /// </summary>
    public static class Localizer
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from Localizer.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.Localizer", typeof(Localizer).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string BuddyListErrors_Unknown => GetString("BuddyListErrors_Unknown");
    }
}
