using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the contact list by message id (in L10N.resx).
    /// </summary>
    public static class L10N
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from L10N.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.L10N", typeof(L10N).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        /// <summary>The text of a message id; the id itself when none is known</summary>
        public static string Set(string messageId)
        {
            return GetString(messageId);
        }
    }
}
