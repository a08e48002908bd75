using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Colours, sizes and texts the user interface shares (texts in Constants.resx).
    /// </summary>
    public static class Constants
    {
        private static ResourceManager resourceManager;

        /// <summary>The texts, read from Constants.resx</summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Fensatix.Interact.UI.Constants", typeof(Constants).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key, Culture) ?? key;
        }

        public static readonly Color BackgroundColor = Color.FromArgb(255, 255, 255);
        public static readonly Color ComboBoxBackgroundColor = Color.FromArgb(255, 255, 255);
        public static readonly Color DescriptionTextColor = Color.FromArgb(89, 89, 89);
        public static readonly Color InstructionTextColor = Color.FromArgb(51, 51, 51);
        public static readonly Color MemberTextColor = Color.FromArgb(38, 38, 38);
        public static readonly Color COLOR_OFFBLACK = Color.FromArgb(38, 38, 38);
        public static readonly Color COLOR_WHITE = Color.FromArgb(255, 255, 255);
        public static readonly Color FENSATIX_GRAY1 = Color.FromArgb(109, 110, 113);
        public static readonly Color FENSATIX_ORANGE1 = Color.FromArgb(245, 128, 37);
        public const float DefaultFontSize = 9f;
        public const float FONT_SIZE_ADJUST_BOLD = 9.75f;
        public const float FONT_SIZE_ADJUST_NORMAL = 9f;
        public const int ContactControlWidth = 240;
        public const string GlobalTimers = "GlobalTimers";
        public const int OPERATION_SUCCESSFUL = 0;
        public const int OPERATION_FAILED = -1;
        public static string CLEAR => GetString("CLEAR");
        public static string DND => GetString("DND");
        public static string FORWARD_ON_NOANSWER => GetString("FORWARD_ON_NOANSWER");
        public static string DIALPAD => GetString("DIALPAD");
        public static string COPY => GetString("COPY");
        public static string CUT => GetString("CUT");
        public static string PASTE => GetString("PASTE");
        public static string SELECTALL => GetString("SELECTALL");

        public static class Colors
        {
            public static readonly ColorResource DkYellow = new ColorResource(Color.FromArgb(193, 156, 0));
            public static readonly ColorResource LtGray = new ColorResource(Color.FromArgb(166, 166, 166));
            public static readonly ColorResource Orange = new ColorResource(Color.FromArgb(245, 128, 37));
        }
    }
}
