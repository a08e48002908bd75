using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Texts of the configuration defaults (in InteractResources.resx).
    /// </summary>
    public static class InteractResources
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from InteractResources.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.Data.InteractResources", typeof(InteractResources).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string pDefaultThirdPartyRuleName => GetString("pDefaultThirdPartyRuleName");
    }
}
