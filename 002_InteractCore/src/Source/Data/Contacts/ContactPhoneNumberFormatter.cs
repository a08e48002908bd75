/*
 * Builds a display string for a phone number by pairing a label with formatted digits. NumberLabel
 * takes the label from a map of localized type names and falls back to the number's own Label for
 * OtherLabel or unmapped types. FormatNumber leaves the digits to PhoneNumberUtils, and
 * FormatNumberWithLabel inserts both into the localized pattern.
 */
using System.Collections.Generic;
using Fensatix.Interact.Data.Contacts.Interfaces;
using UiStrings = Fensatix.Interact.UI.UIStrings;
using PhoneNumberUtils = Fensatix.Interact.Utility.PhoneNumberUtils;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Utilities to format a phone number into a displayable string.
    /// </summary>
    public static class ContactPhoneNumberFormatter
    {
        /// <summary>
        /// OtherLabel has no entry here, so those numbers always show their own label.
        /// </summary>
        public static readonly Dictionary<PhoneNumberType, string> PhoneNumTypeTextMap = new Dictionary<PhoneNumberType, string>
        {
            {PhoneNumberType.Home, UiStrings.Label_Type_Home},
            {PhoneNumberType.Work, UiStrings.Label_Type_Work},
            {PhoneNumberType.Main, UiStrings.Label_Type_Main},
            {PhoneNumberType.Mobile, UiStrings.Label_Type_Mobile},
            {PhoneNumberType.WorkMobile, UiStrings.Label_Type_WorkMobile},
            {PhoneNumberType.Other, UiStrings.Label_Type_Other},
            {PhoneNumberType.DialUnmodified, UiStrings.Label_Type_DialUnmodified}
        };


        public static readonly string NumberWithLabelFormat = UiStrings.PhoneNumberLabel;

        public static string FormatNumberWithLabel(CommonPhoneNumberFormat number)
        {
            // The pattern receives the label as argument 0 and the formatted number as argument 1.
            return string.Format(NumberWithLabelFormat, NumberLabel(number), FormatNumber(number));
        }

        private static string FormatNumber(CommonPhoneNumberFormat number)
        {
            return PhoneNumberUtils.FormatStandardInternalNumber(number.PhoneNumber);
        }

        public static string NumberLabel(CommonPhoneNumberFormat number)
        {
            // OtherLabel is checked first so a custom label wins, and ContainsKey guards the
            // indexer, which would throw for an unmapped type.
            if (number.Type != PhoneNumberType.OtherLabel && PhoneNumTypeTextMap.ContainsKey(number.Type))
            {
                return PhoneNumTypeTextMap[number.Type];
            }

            return number.Label;
        }
    }
}
