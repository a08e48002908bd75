using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the Lync detected form (in ControlText.resx).
    /// </summary>
    public static class ControlText
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from ControlText.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.ControlText", typeof(ControlText).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string OK => GetString("OK");
        public static string LYNCDETECTED => GetString("LYNCDETECTED");
        public static string LYNCDETECTED_MESSAGE => GetString("LYNCDETECTED_MESSAGE");
        public static string LYNCDETECTED_MESSAGE2 => GetString("LYNCDETECTED_MESSAGE2");
        public static string DONTASKAGAIN => GetString("DONTASKAGAIN");
        public static string DONTSHOWTHISMESSAGE => GetString("DONTSHOWTHISMESSAGE");
        public static string USEPHONESYSTEMORLYNC => GetString("USEPHONESYSTEMORLYNC");
    }
}
