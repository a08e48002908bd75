using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the common buttons (in UserInterface_Strings.resx).
    /// </summary>
    public static class UserInterface_Strings
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from UserInterface_Strings.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.UserInterface_Strings", typeof(UserInterface_Strings).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string Label_Cancel => GetString("Label_Cancel");
        public static string Label_Ok => GetString("Label_Ok");
        public static string Label_SelectAll => GetString("Label_SelectAll");
        public static string Label_SelectNone => GetString("Label_SelectNone");
    }
}
