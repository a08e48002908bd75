using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// Texts of the drop targets, looked up by key (in DropTargetStrings.resx).
    /// </summary>
    internal static class StringLocalization
    {
        private static ResourceManager resourceManager;

        private static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.Framework.Contacts.DropTargetStrings", typeof(StringLocalization).Assembly);
                return resourceManager;
            }
        }

        /// <summary>The text of the key in the current UI language, or the key itself when it has none</summary>
        public static string Localize(this string key)
        {
            if (string.IsNullOrEmpty(key))
                return key;
            return ResourceManager.GetString(key, CultureInfo.CurrentUICulture) ?? key;
        }
    }
}
