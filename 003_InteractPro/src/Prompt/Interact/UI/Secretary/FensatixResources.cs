using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the macro options (in FensatixResources.resx).
    /// </summary>
    public static class FensatixResources
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from FensatixResources.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.FensatixResources", typeof(FensatixResources).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static class Data
        {
            public static string Approximate => GetString("Data.Approximate");
            public static string DontAllowQuotesInMessages => GetString("Data.DontAllowQuotesInMessages");
            public static string MaxMessageLength => GetString("Data.MaxMessageLength");
            public static string StripOutsidePrefix => GetString("Data.StripOutsidePrefix");
            public static string StripUsCountryCode => GetString("Data.StripUsCountryCode");
        }
    }
}
