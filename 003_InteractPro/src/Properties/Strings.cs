using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.Properties
{
    /// <summary>
    /// Texts the main program's Properties name (in Strings.resx).
    /// </summary>
    public static class Strings
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from Strings.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.Properties.Strings", typeof(Strings).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string ConferenceBarTitle => GetString("ConferenceBarTitle");
    }
}
