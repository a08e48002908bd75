using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the number selector (in DialogResources.resx).
    /// </summary>
    public static class DialogResources
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from DialogResources.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.DialogResources", typeof(DialogResources).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string PhoneNumberSelectorMakeDefault => GetString("PhoneNumberSelectorMakeDefault");
        public static string SelectNumberToUse => GetString("SelectNumberToUse");
        public static string SelectPhoneNumber => GetString("SelectPhoneNumber");
    }
}
