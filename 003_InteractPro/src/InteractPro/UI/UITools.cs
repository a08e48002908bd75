using Fensatix.Interact.CPlusPlus;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Small helpers the bars share.
    /// </summary>
    public static class UITools
    {
        /// <summary>
        /// The phone's own number (the number of its line appearance), formatted for display.
        /// </summary>
        public static string FormatPhoneNumber(Phone.Phone phone)
        {
            if (phone == null || phone.MyAppearance == null || string.IsNullOrEmpty(phone.MyAppearance.Number))
                return string.Empty;
            return CppPhoneNumberFormatter.Format(phone.MyAppearance.Number);
        }
    }
}
