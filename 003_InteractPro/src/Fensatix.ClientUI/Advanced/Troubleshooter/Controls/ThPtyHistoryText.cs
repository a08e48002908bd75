using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI {
    /// <summary>
    /// Texts of the troubleshooting tabs.
    /// </summary>
    internal static class I18N {
        internal static class TroubleshootingTabs {
            public static string PtyHistoryDesc() {
                return strings.GetString("PtyHistoryDesc");
            }
        }
    }

    /// <summary>
    /// Sizes of the troubleshooting sections.
    /// </summary>
    internal static class TroubleshooterForm {
        public const float TroubleshooterElementFontSize = 9F;
    }

    /// <summary>
    /// How the history of the third-party commands shows an entry: a failed command is marked.
    /// </summary>
    internal static class Device {
        /// <summary>Marks a failed command; three characters, shown red.</summary>
        private const string FailedMark = "(!)";

        public static bool IsSpecialCommandQuietly(ThirdpartyCommandHistoryEntry entry) {
            return entry != null && entry.Failed;
        }

        public static string MakeHistoryString(ThirdpartyCommandHistoryEntry entry) {
            if (entry == null) {
                return string.Empty;
            }
            return IsSpecialCommandQuietly(entry) ? FailedMark + " " + entry.Display : entry.Display;
        }
    }
}

// Namespace that the history names in a using directive but whose types it does not use.
namespace Fensatix.Interact.Helpers.Preferences { }
