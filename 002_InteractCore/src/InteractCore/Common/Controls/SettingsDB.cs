
namespace Fensatix.Interact.CPlusPlus
{
    /// <summary>
    /// The name order and phone number choices the name joiner is called with.
    /// </summary>
    public static class SettingsDB
    {
        /// <summary>isFirstFirst for "first name first"</summary>
        public const bool DisplayAsFirstFirst = true;
        /// <summary>isFirstFirst for "last name first"</summary>
        public const bool DisplayAsLastFirst = false;
        public const bool SortAsFirstFirst = true;
        public const bool SortAsLastFirst = false;

        /// <summary>Whether displayed names carry the default phone number (a contact with no name still shows it)</summary>
        public static bool DisplayContactsWithPhoneNumberFormat { get; set; } = true;

        /// <summary>Whether sort keys carry the default phone number</summary>
        public static bool SortContactsWithPhoneNumberFormat { get; set; } = false;
    }
}
