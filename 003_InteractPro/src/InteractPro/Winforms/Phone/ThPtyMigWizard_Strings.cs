using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the appearance sections (in ThPtyMigWizard_Strings.resx).
    /// </summary>
    public static class ThPtyMigWizard_Strings
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from ThPtyMigWizard_Strings.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.ThPtyMigWizard_Strings", typeof(ThPtyMigWizard_Strings).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string Label_Lights => GetString("Label_Lights");
        public static string Label_OutsideLines => GetString("Label_OutsideLines");
        public static string Label_ParkSlots => GetString("Label_ParkSlots");
        public static string Label_RingGroups => GetString("Label_RingGroups");
    }
}
