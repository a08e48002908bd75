using System;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Common read access to a phone number of a contact
    /// </summary>
    public interface CommonPhoneNumberFormat
    {
        PhoneNumberType Type { get; }
        string Label { get; }
        string PhoneNumber { get; }
        string OriginalNumber { get; }
        string SpeedDialDestination { get; }
        string TextType { get; }
    }
}
