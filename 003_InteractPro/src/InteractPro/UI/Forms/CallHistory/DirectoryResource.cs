using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI.Framework.CallHistory
{
    /// <summary>
    /// Texts of the call history details about the call's direction (in DirectoryResource.resx).
    /// </summary>
    public static class DirectoryResource
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from DirectoryResource.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.Framework.CallHistory.DirectoryResource", typeof(DirectoryResource).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string Direction => GetString("Direction");
    }
}
