/*
 * Holds a mutable, in-memory contact that copies its values from another contact or from creation
 * parameters, and then lets callers add or remove phone numbers and replace or clear the image.
 * Phone numbers and image bytes are copied into the nested snapshot types, so later changes to the
 * source objects do not show up here. The default number is looked up again in the copied list
 * with ContactPhoneNumberUtils.SameNumber instead of keeping the source's reference. Property
 * setters change state directly, and CommitChanges has an empty body.
 */
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Data.Contacts
{
    public class SimpleContactData : ContactData, ReadonlyContactData, CommonContactFormat
    {
        /// <summary>
        /// Snapshot of one phone number. The six values are copied once in the constructor, and the
        /// private setters keep them fixed afterwards.
        /// </summary>
        private class SimplePhoneNumberData : ReadonlyContactPhoneNumberData, CommonPhoneNumberFormat
        {
            public SimplePhoneNumberData(CommonPhoneNumberFormat other)
            {
                Type = other.Type;
                Label = other.Label;
                PhoneNumber = other.PhoneNumber;
                OriginalNumber = other.OriginalNumber;
                SpeedDialDestination = other.SpeedDialDestination;
                TextType = other.TextType;
            }

            public PhoneNumberType Type { get; private set; }
            public string Label { get; private set; }
            public string PhoneNumber { get; private set; }
            public string OriginalNumber { get; private set; }
            public string SpeedDialDestination { get; private set; }
            public string TextType { get; private set; }
        }

        public class SimpleContactImageData : ReadonlyContactImageData, CommonContactImageFormat
        {
            /// <summary>
            /// ToArray gives this snapshot its own byte array, so later writes to the source array
            /// do not reach it.
            /// </summary>
            public SimpleContactImageData(ReadonlyContactImageData other)
            {
                HasImage = other.HasImage;
                UniqueId = other.UniqueId;
                ServerId = other.ServerId;
                Bytes = other.Bytes.ToArray();
            }

            /// <summary>
            /// HasImage is true only when the byte count is strictly greater than
            /// Consts.MIN_IMAGE_SIZE. If the length equals that minimum, HasImage is false even
            /// though Bytes holds the data. ServerId stays null on this path.
            /// </summary>
            public SimpleContactImageData(ContactImageParameters parameters)
            {
                UniqueId = parameters.UniqueId;
                Bytes = parameters.Bytes.ToArray();
                HasImage = parameters.Bytes.Length > Consts.MIN_IMAGE_SIZE;
            }

            public bool HasImage { get; private set; }
            public string UniqueId { get; private set; }
            public string ServerId { get; private set; }
            public byte[] Bytes { get; private set; }
        }

        private readonly SourceAccountData source;
        /// <summary>
        /// Stored as the private snapshot type. It is exposed through PhoneNumbers as the live list
        /// itself, so callers see later adds and removes.
        /// </summary>
        private readonly List<SimplePhoneNumberData> phoneNumbers;

        public string ServerUid { get; set; }
        public string ChangesetId { get; set; }

        public string SourceGuid { get { return sourceGuid; } }
        private readonly string sourceGuid;

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public string Nickname { get; set; }
        public string Organization { get; set; }

        /// <summary>
        /// The explicit interface members forward to the public properties, so CommonContactFormat
        /// callers see the same list, default number and image.
        /// </summary>
        IEnumerable<CommonPhoneNumberFormat> CommonContactFormat.PhoneNumbers { get { return PhoneNumbers; } }

        CommonPhoneNumberFormat CommonContactFormat.DefaultNumber { get { return DefaultNumber; } }

        public bool IsFavorite { get; set; }
        public IEnumerable<ReadonlyContactPhoneNumberData> PhoneNumbers { get { return phoneNumbers; } }

        SourceAccountData ContactData.Source { get { return source; } }
        public ReadonlySourceAccountData Source { get { return source; } }

        public ReadonlyContactPhoneNumberData DefaultNumber { get; set; }

        public ReadonlyContactImageData Image { get; private set; }

        CommonContactImageFormat CommonContactFormat.Image { get { return Image; } }

        public ContactGroup Group { get { return group; } }
        private readonly ContactGroup group;

        public bool CanEdit { get { return canEdit; } }
        private readonly bool canEdit;

        public string OriginalSourceGuid { get; set; }

        public SimpleContactData(ReadonlyContactData other)
        {
            CanSetImage = true;
            ServerUid = other.ServerUid;
            ChangesetId = other.ChangesetId;
            sourceGuid = other.SourceGuid;
            FirstName = other.FirstName;
            LastName = other.LastName;
            MiddleName = other.MiddleName;
            Prefix = other.Prefix;
            Suffix = other.Suffix;
            Nickname = other.Nickname;
            Organization = other.Organization;
            IsFavorite = other.IsFavorite;
            VoiceMailEnabled = other.VoiceMailEnabled;
            phoneNumbers = other.PhoneNumbers.Select(number => new SimplePhoneNumberData(number)).ToList();
            // This path creates its own source account from other and registers this contact with
            // it, instead of sharing other's account.
            var sourceAccount = new SimpleSourceAccountData(other);
            source = sourceAccount;
            sourceAccount.AddContact(this);
            // Takes the first copied number that SameNumber matches to other.DefaultNumber, or
            // null if none matches. If two copies both match, the earlier one in the list wins.
            DefaultNumber = PhoneNumbers.FirstOrDefault(number => ContactPhoneNumberUtils.SameNumber(other.DefaultNumber, number));
            // The image is copied only when other reports HasImage. Otherwise the shared
            // NullContactImageData.Instance is used.
            Image = !other.Image.HasImage ? NullContactImageData.Instance : new SimpleContactImageData(other.Image);
            group = other.Group;
            canEdit = other.CanEdit;
            OriginalSourceGuid = other.OriginalSourceGuid;
            CanSetImage = other.CanSetImage;
            Parkable = other.Parkable;
            NotifyOnPark = other.NotifyOnPark;
        }

        /// <summary>
        /// Uses the given source as it is, without registering this contact with it. Group comes
        /// from that source, not from the parameters.
        /// </summary>
        public SimpleContactData(SourceAccountData source, ContactParameters other)
        {
            CanSetImage = true;
            ServerUid = other.ServerUid;
            ChangesetId = other.ChangesetId;
            sourceGuid = other.SourceGuid;
            FirstName = other.FirstName;
            LastName = other.LastName;
            MiddleName = other.MiddleName;
            Prefix = other.Prefix;
            Suffix = other.Suffix;
            Nickname = other.Nickname;
            Organization = other.Organization;
            IsFavorite = other.IsFavorite;
            VoiceMailEnabled = other.VoiceMailEnabled;
            phoneNumbers = other.PhoneNumbers.Select(number => new SimplePhoneNumberData(number)).ToList();
            this.source = source;
            DefaultNumber = PhoneNumbers.FirstOrDefault(number => ContactPhoneNumberUtils.SameNumber(other.DefaultNumber, number));
            // Unlike the copy constructor, this path tests the image parameters for null rather
            // than checking HasImage.
            Image = other.Image == null ? NullContactImageData.Instance : new SimpleContactImageData(other.Image);
            canEdit = other.CanEdit;
            group = source.Group;
            OriginalSourceGuid = other.OriginalSourceGuid;
            CanSetImage = other.CanSetImage;
            Parkable = other.Parkable;
            NotifyOnPark = other.NotifyOnPark;
        }

        /// <summary>
        /// Appends a copy without checking for duplicates. The returned object is the one stored in
        /// the list.
        /// </summary>
        public ReadonlyContactPhoneNumberData AddPhoneNumber(CommonPhoneNumberFormat parameters)
        {
            var pnd = new SimplePhoneNumberData(parameters);
            phoneNumbers.Add(pnd);
            return pnd;
        }

        /// <summary>
        /// Always replaces the image. With too few bytes the new image reports HasImage false, but
        /// it is not the null-image instance.
        /// </summary>
        public ReadonlyContactImageData AddOrReplaceImage(ContactImageParameters parameters)
        {
            Image = new SimpleContactImageData(parameters);
            return Image;
        }

        public bool VoiceMailEnabled { get; set; }

        public bool CanSetImage { get; set; }

        /// <summary>
        /// Removes every stored number that SameNumber treats as equal, not only the same object.
        /// DefaultNumber is cleared when it matches too, so it never points at a removed entry.
        /// </summary>
        public void RemovePhoneNumber(ReadonlyContactPhoneNumberData phoneNumber)
        {
            phoneNumbers.RemoveAll(number => ContactPhoneNumberUtils.SameNumber(number, phoneNumber));
            if (ContactPhoneNumberUtils.SameNumber(DefaultNumber, phoneNumber))
            {
                DefaultNumber = null;
            }
        }

        /// <summary>
        /// Uses the shared null-image object rather than null, so Image always has a value.
        /// </summary>
        public void ClearImage()
        {
            Image = NullContactImageData.Instance;
        }

        public bool Parkable { get; set; }

        public bool NotifyOnPark { get; set; }

        /// <summary>
        /// Nothing to flush, because every change above is already applied to this instance's
        /// fields.
        /// </summary>
        public void CommitChanges()
        {
        }
    }
}
