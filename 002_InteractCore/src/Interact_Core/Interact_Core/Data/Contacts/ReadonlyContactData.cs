/*
 * Read-only contact. It redeclares PhoneNumbers, DefaultNumber and Image from CommonContactFormat
 * with richer types, and adds server and source identifiers, the group, and edit, voicemail and
 * park flags.
 */
using Fensatix.Interact.Annotations;
using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// Read-only contact
    /// </summary>
    public interface ReadonlyContactData : CommonContactFormat
    {
        string ServerUid { get; }
        string ChangesetId { get; }
        string SourceGuid { get; }
        new IEnumerable<ReadonlyContactPhoneNumberData> PhoneNumbers { get; }
        ReadonlySourceAccountData Source { get; }
        new ReadonlyContactPhoneNumberData DefaultNumber { get; }

        /// <summary>
        /// NotNull means Image can be read without a null check; use its HasImage to tell whether a
        /// picture exists.
        /// </summary>
        [NotNull]
        new ReadonlyContactImageData Image { get; }

        ContactGroup Group { get; }
        bool CanEdit { get; }
        string OriginalSourceGuid { get; }
        bool VoiceMailEnabled { get; }
        bool CanSetImage { get; }
        bool Parkable { get; }
        bool NotifyOnPark { get; }
    }
}
