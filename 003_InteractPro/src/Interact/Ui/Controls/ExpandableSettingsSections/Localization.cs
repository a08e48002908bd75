using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Texts looked up by key or by their own wording (in Localization.resx); a text without an entry is shown as it is.
    /// </summary>
    public static class Localization
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from Localization.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.Localization", typeof(Localization).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static string AutoDetectCallsTitle => GetString("AutoDetectCallsTitle");
        public static string OutOfOffice => GetString("OutOfOffice");
        public static string SyncAutoAttendantEvents => GetString("SyncAutoAttendantEvents");
        public static string SyncCalendarEvents => GetString("SyncCalendarEvents");
        public static string SyncCallStatus => GetString("SyncCallStatus");

        /// <summary>The localized text of a key (or of an English text); the text itself when none is known</summary>
        public static string Localize(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return ResourceManager.GetString(text, Culture) ?? text;
        }

        /// <summary>The localized text; the context names where it is shown, and is looked up first</summary>
        public static string Localize(string text, string context)
        {
            if (!string.IsNullOrEmpty(context))
            {
                string byContext = ResourceManager.GetString(context, Culture);
                if (byContext != null)
                    return string.Format(byContext, text);
            }
            return Localize(text);
        }

        /// <summary>Sizes that depend on the language's layout</summary>
        public static readonly LayoutSizes Default = new LayoutSizes();

        public sealed class LayoutSizes
        {
            public int UIScrollBarWidth => SystemInformation.VerticalScrollBarWidth;
        }

        public static class Strings
        {
            public static string CSV_export_header => GetString("Strings.CSV_export_header");
            public static string CSV_exporting_contact => GetString("Strings.CSV_exporting_contact");
            public static string CSV_exporting_remote => GetString("Strings.CSV_exporting_remote");
        }
    }
}
