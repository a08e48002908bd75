using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts of the contact call menu (in Localize.resx).
    /// </summary>
    public static class Localize
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from Localize.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.Localize", typeof(Localize).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string Answer => GetString("Answer");
        public static string BargeIn => GetString("BargeIn");
        public static string Conference => GetString("Conference");
        public static string Delete => GetString("Delete");
        public static string Details => GetString("Details");
        public static string Dial => GetString("Dial");
        public static string Edit => GetString("Edit");
        public static string Favorite => GetString("Favorite");
        public static string Monitor => GetString("Monitor");
        public static string RetrieveCall => GetString("RetrieveCall");
        public static string Supervise => GetString("Supervise");
        public static string SuperviseBarge => GetString("SuperviseBarge");
        public static string SuperviseMonitor => GetString("SuperviseMonitor");
        public static string SuperviseWhisper => GetString("SuperviseWhisper");
        public static string UpdateImage => GetString("UpdateImage");
        public static string Whisper => GetString("Whisper");
    }
}
