using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the drag and drop settings by key (in LanguageHelper.resx).
    /// </summary>
    public class LanguageHelper
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from LanguageHelper.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.LanguageHelper", typeof(LanguageHelper).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        private LanguageHelper()
        {
        }

        public static readonly LanguageHelper Instance = new LanguageHelper();

        /// <summary>The text of a key; the key itself when none is known</summary>
        public string GetTranslated(string key)
        {
            return GetString(key);
        }
    }
}
