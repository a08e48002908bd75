using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// How the contact details form writes a phone number and the name of its type.
    /// </summary>
    public static class PhoneNumberFormatter
    {
        /// <summary>
        /// The name of a number's type, without surrounding blanks.
        /// </summary>
        public static string FormatName(string label)
        {
            return (label ?? string.Empty).Trim();
        }

        /// <summary>
        /// The number as it is shown: digits grouped, with the external dialing prefix where the number has one.
        /// </summary>
        public static string FormatNumber(string number, string externalPrefix)
        {
            return PhoneNumberUtils.FormatInternalNumberWithPossiblePrefix(number, externalPrefix ?? string.Empty);
        }
    }
}
