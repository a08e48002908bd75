using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the contact list options and number types (in UIStringResources.resx).
    /// </summary>
    public static class UIStringResources
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from UIStringResources.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.UIStringResources", typeof(UIStringResources).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string BusinessPhone => GetString("BusinessPhone");
        public static string Button_DisplayVisibility => GetString("Button_DisplayVisibility");
        public static string DisplayVisibility_HideOffline => GetString("DisplayVisibility_HideOffline");
        public static string DisplayVisibility_ShowAll => GetString("DisplayVisibility_ShowAll");
        public static string MobilePhone => GetString("MobilePhone");
        public static string PersonalPhone => GetString("PersonalPhone");
    }
}
