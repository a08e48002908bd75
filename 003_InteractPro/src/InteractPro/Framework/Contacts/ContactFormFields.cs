using System.Linq;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// The contact form's fields that only contact parameters carry (location, e-mail, note).
    /// </summary>
    public static class ContactFormFields
    {
        public static string Location(this CommonContactFormat contact)
        {
            return (contact as ContactParameters)?.MainType ?? string.Empty;
        }

        public static string Email(this CommonContactFormat contact)
        {
            return contact.PhoneNumbers.FirstOrDefault(n => n.Type == PhoneNumberType.SipAddress)?.PhoneNumber ?? string.Empty;
        }

        public static string Note(this CommonContactFormat contact)
        {
            return (contact as ContactParameters)?.MainNumber ?? string.Empty;
        }
    }
}
