/*
 * Read-only contact fields shared by ReadonlyContactData and ContactData, which redeclare several
 * of these members with richer or writable types.
 */
using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Common read access to the fields of a contact
    /// </summary>
    public interface CommonContactFormat
    {
        string FirstName { get; }
        string LastName { get; }
        string MiddleName { get; }
        string Prefix { get; }
        string Suffix { get; }
        string Nickname { get; }
        string Organization { get; }
        /// <summary>
        /// ReadonlyContactData hides this with a sequence of ReadonlyContactPhoneNumberData, so
        /// callers reached through that interface get the richer type.
        /// </summary>
        IEnumerable<CommonPhoneNumberFormat> PhoneNumbers { get; }
        CommonPhoneNumberFormat DefaultNumber { get; }
        bool IsFavorite { get; }
        CommonContactImageFormat Image { get; }
    }
}
