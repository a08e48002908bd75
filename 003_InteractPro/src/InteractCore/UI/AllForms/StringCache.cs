using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Collections.Generic;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the contact image form (in StringCache.resx), and a cache that keeps one copy of repeated display texts.
    /// </summary>
    public class StringCache
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from StringCache.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.StringCache", typeof(StringCache).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        private StringCache()
        {
        }

        public static readonly StringCache Instance = new StringCache();

        private static readonly Dictionary<string, string> cache = new Dictionary<string, string>();

        /// <summary>The one kept copy of an equal text</summary>
        public static string CacheStringValue(string value)
        {
            if (value == null)
                return null;
            lock (cache)
            {
                string kept;
                if (!cache.TryGetValue(value, out kept))
                {
                    kept = value;
                    cache.Add(value, kept);
                }
                return kept;
            }
        }

        public string Application_ContinueImportProcess() => GetString("Application_ContinueImportProcess");
        public string Button_Cancel() => GetString("Button_Cancel");
        public string Button_Ok() => GetString("Button_Ok");
        public string CheckBox_DontAskAgain() => GetString("CheckBox_DontAskAgain");
        public string ProfileImage_Label() => GetString("ProfileImage_Label");
    }
}
