using System.Globalization;
using System.Resources;

namespace Fensatix.Interact
{
    /// <summary>
    /// Texts of the third-party command dialog and the supervise appearance (in strings.resx).
    /// </summary>
    public static class strings
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from strings.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.strings", typeof(strings).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string Supervise => GetString("Supervise");
        public static string ptyDlgBtnInsert => GetString("ptyDlgBtnInsert");
        public static string ptyDlgHeaderLabel1_Text => GetString("ptyDlgHeaderLabel1_Text");
        public static string ptyDlgLblCommand => GetString("ptyDlgLblCommand");
        public static string ptyDlgLblMode => GetString("ptyDlgLblMode");
        public static string ptyDlgMacroOptions => GetString("ptyDlgMacroOptions");
        public static string ptyDlgOptCommand => GetString("ptyDlgOptCommand");
        public static string ptyDlgOptURL => GetString("ptyDlgOptURL");
        public static string thpty_command => GetString("thpty_command");
    }
}
