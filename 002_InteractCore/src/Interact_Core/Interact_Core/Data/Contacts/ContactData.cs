/*
 * Editable contact: it inherits ReadonlyContactData and CommonContactFormat and uses new to
 * redeclare their getters with setters. A caller holding a ContactData can assign fields, while
 * code that sees only the base interfaces still gets get-only views of the same members.
 */
using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Editable contact
    /// </summary>
    public interface ContactData : ReadonlyContactData, CommonContactFormat
    {
        new string ServerUid { get; set; }
        new string ChangesetId { get; set; }
        new string FirstName { get; set; }
        new string LastName { get; set; }
        new string MiddleName { get; set; }
        new string Prefix { get; set; }
        new string Suffix { get; set; }
        new string Nickname { get; set; }
        new string Organization { get; set; }
        new string OriginalSourceGuid { get; set; }
        new bool IsFavorite { get; set; }
        new bool VoiceMailEnabled { get; set; }
        new bool CanSetImage { get; set; }
        new bool Parkable { get; set; }
        new bool NotifyOnPark { get; set; }
        /// <summary>
        /// PhoneNumbers has no setter; the collection changes only through AddPhoneNumber and
        /// RemovePhoneNumber.
        /// </summary>
        new IEnumerable<ReadonlyContactPhoneNumberData> PhoneNumbers { get; }
        new SourceAccountData Source { get; }

        ReadonlyContactPhoneNumberData AddPhoneNumber(CommonPhoneNumberFormat parameters);
        /// <summary>
        /// Image is not redeclared with a setter, so the picture changes through AddOrReplaceImage
        /// and ClearImage.
        /// </summary>
        ReadonlyContactImageData AddOrReplaceImage(ContactImageParameters parameters);

        /// <summary>
        /// DefaultNumber takes the same ReadonlyContactPhoneNumberData type that AddPhoneNumber
        /// returns.
        /// </summary>
        new ReadonlyContactPhoneNumberData DefaultNumber { get; set; }

        void RemovePhoneNumber(ReadonlyContactPhoneNumberData phoneNumber);
        void ClearImage();
        void CommitChanges();
    }
}
