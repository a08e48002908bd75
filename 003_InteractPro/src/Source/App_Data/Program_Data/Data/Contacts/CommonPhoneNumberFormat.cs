/*
 * Holds a read-only copy of a phone number's fields, taken from any CommonPhoneNumberFormat.
 * Because the class also implements that interface, one snapshot can be built from another.
 */
namespace Singletons
{
    using System;
    using Fensatix.Interact.Data.Contacts;

    class ContactPhoneNumberSnapshot : ReadonlyContactPhoneNumberData, CommonPhoneNumberFormat
    {
        readonly PhoneNumberType type;
        readonly String label;
        readonly String phoneNumber;
        readonly String originalNumber;
        readonly String speedDialDestination;
        readonly String textType;

        public ContactPhoneNumberSnapshot(
            CommonPhoneNumberFormat numberFormat)
        {
            type = numberFormat.Type;
            // A null label becomes an empty string, so Label never returns null.
            label = numberFormat.Label ?? string.Empty;
            phoneNumber = numberFormat.PhoneNumber;
            // When no original number is given, it falls back to PhoneNumber. For example,
            // OriginalNumber null and PhoneNumber "100" give "100" for both. The other string
            // fields keep null as given.
            originalNumber = numberFormat.OriginalNumber ?? numberFormat.PhoneNumber;
            speedDialDestination = numberFormat.SpeedDialDestination;
            textType = numberFormat.TextType;
        }

        #region ReadonlyContactPhoneNumberData Members

        public PhoneNumberType Type => type;

        public String Label => label;

        public String PhoneNumber => phoneNumber;

        public string OriginalNumber => originalNumber;

        public String SpeedDialDestination => speedDialDestination;

        public String TextType => textType;

        #endregion
    }
}
