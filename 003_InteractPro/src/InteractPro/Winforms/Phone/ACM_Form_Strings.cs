using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the appearance sections (in ACM_Form_Strings.resx).
    /// </summary>
    public static class ACM_Form_Strings
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from ACM_Form_Strings.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.ACM_Form_Strings", typeof(ACM_Form_Strings).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string Label_CallQueues => GetString("Label_CallQueues");
        public static string Label_Extensions => GetString("Label_Extensions");
    }
}
