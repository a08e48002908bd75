using Fensatix.Interact.Data.Contacts.Interfaces;
using System.Linq;
using System.Collections.Generic;


namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// A contact objects used primarily in the form submit process.
    /// </summary>
    public class ContactParameters : CommonContactFormat
    {
        #region " PhoneLists "

        /// <summary>
        /// Phone Numbers list
        /// </summary>
        private readonly List<ContactPhoneNumberParameters> phoneNumbers;

        #endregion

        #region " Private Fields "

        /// <summary>
        /// Api server uid
        /// </summary>
        private string serverUid;

        /// <summary>
        /// The change set they contact was ALREADY derived from
        /// </summary>
        private string changesetId;

        /// <summary>
        /// Uid of the contact that was derived from
        /// </summary>
        private string sourceGuid;

        /// <summary>
        /// the first name
        /// </summary>
        private string firstName;

        /// <summary>
        /// the middle name
        /// </summary>
        private string middleName;

        /// <summary>
        /// the last name
        /// </summary>
        private string lastName;

        /// <summary>
        /// the prefix
        /// </summary>
        private string prefix;

        /// <summary>
        /// the suffix
        /// </summary>
        private string suffix;

        /// <summary>
        /// the nickname
        /// </summary>
        private string nickname;

        /// <summary>
        /// the organization
        /// </summary>
        private string organization;


        /// <summary>
        /// contact image
        /// </summary>
        private ContactImageParameters image;

        /// <summary>
        /// is favorite
        /// </summary>
        private bool isFavorite;

        /// <summary>
        /// voice-mail enabled, indicates a VM button for the contact should be displayed
        /// </summary>
        private bool voiceMailEnabled;

        /// <summary>
        /// contact default number
        /// </summary>
        private ContactPhoneNumberParameters defaultNumber;

        /// <summary>
        /// whether this contact can be edited
        /// </summary>
        private bool canEdit;

        /// <summary>
        /// use for lockout of setting the image
        /// </summary>
        private bool canSetImage;

        /// <summary>
        /// The source guid that this parameter was originally derived from 
        /// </summary>
        private string originalSourceGuid;

        /// <summary>
        /// Whether to allow parking calls to this contact
        /// </summary>
        private bool parkable;

        private bool notifyOnPark;

        #endregion

        #region " Constructors "

        /// <summary>
        /// Default constructor
        /// </summary>
        public ContactParameters()
        {
            phoneNumbers = new List<ContactPhoneNumberParameters>();
            canSetImage = true;
        }

        /// <summary>
        /// Copy from a real contact data structure object
        /// </summary>
        /// <param name="source">source contact data to pull from</param>
        public ContactParameters(ReadonlyContactData source)
        {
            phoneNumbers = new List<ContactPhoneNumberParameters>();
            canSetImage = true;

            serverUid = source.ServerUid;
            changesetId = source.ChangesetId;
            sourceGuid = source.SourceGuid;
            originalSourceGuid = source.OriginalSourceGuid;
            firstName = source.FirstName;
            middleName = source.MiddleName;
            lastName = source.LastName;
            prefix = source.Prefix;
            suffix = source.Suffix;
            isFavorite = source.IsFavorite;
            voiceMailEnabled = source.VoiceMailEnabled;
            nickname = source.Nickname;
            organization = source.Organization;
            canEdit = source.CanEdit;
            canSetImage = source.CanSetImage;
            parkable = source.Parkable;
            notifyOnPark = source.NotifyOnPark;

            foreach (var phoneNumber in source.PhoneNumbers)
            {
                phoneNumbers.Add(ContactPhoneNumberUtils.MakePhoneNumberParameters(phoneNumber));
            }

            if (source.DefaultNumber != null)
            {
                DefaultNumber = PhoneNumbers.FirstOrDefault(number => ContactPhoneNumberUtils.SameNumber(number, source.DefaultNumber));
            }

            if (source.Image != null)
            {
                if (!ReferenceEquals(source.Image, NullContactImageData.Instance))
                {
                    Image = new ContactImageParameters
                    {
                        UniqueId = source.Image.UniqueId,
                        ServerImageId = source.Image.ServerId,
                        Bytes = source.Image.Bytes.ToArray(),
                    };
                }
            }
        }

        #endregion

        #region " Properties "

        /// <inheritdoc />
        public string ServerUid
        {
            get => serverUid;
            set => serverUid = value;
        }

        /// <inheritdoc />
        public string ChangesetId
        {
            get => changesetId;
            set => changesetId = value;
        }

        /// <inheritdoc />
        public string SourceGuid
        {
            get => sourceGuid;
            set => sourceGuid = value;
        }

        /// <inheritdoc />
        public string FirstName
        {
            get => firstName;
            set => firstName = value;
        }

        /// <inheritdoc />
        public string MiddleName
        {
            get => middleName;
            set => middleName = value;
        }

        /// <inheritdoc />
        public string LastName
        {
            get => lastName;
            set => lastName = value;
        }

        /// <inheritdoc />
        public string Prefix
        {
            get => prefix;
            set => prefix = value;
        }

        /// <inheritdoc />
        public string Suffix
        {
            get => suffix;
            set => suffix = value;
        }

        /// <inheritdoc />
        public string Nickname
        {
            get => nickname;
            set => nickname = value;
        }

        /// <inheritdoc />
        public string Organization
        {
            get => organization;
            set => organization = value;
        }

        /// <inheritdoc />
        public IEnumerable<ContactPhoneNumberParameters> PhoneNumbers => phoneNumbers;

        IEnumerable<CommonPhoneNumberFormat> CommonContactFormat.PhoneNumbers => PhoneNumbers;

        /// <inheritdoc />
        public ContactImageParameters Image
        {
            get => image;
            set => image = value;
        }

        CommonContactImageFormat CommonContactFormat.Image => Image;

        public ContactImageParameters ImageParameters { get => Image; set => Image = value; }

        public string First { get => FirstName; set => FirstName = value; }

        public string Middle { get => MiddleName; set => MiddleName = value; }

        public string Last { get => LastName; set => LastName = value; }

        /// <summary>
        /// Fields read from imported contact files
        /// </summary>
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string ExternalId { get; set; }
        public string PrimaryEmailAddress { get; set; }
        public string SecondaryEmailAddress { get; set; }
        public string AlternateEmailAddress { get; set; }
        public bool IsPrivate { get; set; }

        public string CompanyName { get => Organization; set => Organization = value; }

        public string AddressType { get => Prefix; set => Prefix = value; }

        /// <summary>The location (country) typed in the contact form.</summary>
        public string MainType { get; set; }

        /// <summary>The e-mail address typed in the contact form.</summary>
        public string MainName { get; set; }

        /// <summary>The note typed in the contact form.</summary>
        public string MainNumber { get; set; }

        public int AccessGroupId { get; set; }

        /// <inheritdoc />
        public bool IsFavorite
        {
            get => isFavorite;
            set => isFavorite = value;
        }

        /// <inheritdoc />
        public bool VoiceMailEnabled
        {
            get => voiceMailEnabled;
            set => voiceMailEnabled = value;
        }

        /// <inheritdoc />
        public ContactPhoneNumberParameters DefaultNumber
        {
            get => defaultNumber;
            set => defaultNumber = value;
        }

        CommonPhoneNumberFormat CommonContactFormat.DefaultNumber => DefaultNumber;

        /// <inheritdoc />
        public bool CanEdit
        {
            get => canEdit;
            set => canEdit = value;
        }

        /// <inheritdoc />
        public string OriginalSourceGuid
        {
            get => originalSourceGuid;
            set => originalSourceGuid = value;
        }

        public bool HasNameField =>
            !string.IsNullOrEmpty(FirstName) ||
            !string.IsNullOrEmpty(MiddleName) ||
            !string.IsNullOrEmpty(LastName) ||
            !string.IsNullOrEmpty(Organization) ||
            !string.IsNullOrEmpty(Nickname);

        public bool HasPhoneNumber => PhoneNumbers?.Any() == true;

        public bool IsValid => PhoneNumbers.Any();

        public bool CanSetImage
        {
            get => canSetImage;
            set => canSetImage = value;
        }

        public bool Parkable
        {
            get => parkable;
            set => parkable = value;
        }

        public bool NotifyOnPark
        {
            get => notifyOnPark;
            set => notifyOnPark = value;
        }

        #endregion

        #region " Methods "

        public void AddPhoneNumber(ContactPhoneNumberParameters parameters)
        {
            phoneNumbers.Add(parameters);
        }

        public override string ToString()
        {
            return string.Format("Cparm(id:{0}, guid: {1}, first: {3}, last: {2}, middle: {4}, prefix: {5}, suffix: {6}, nick: {7}, org: {8}, isFavorite: {9})", ServerUid, SourceGuid, LastName, FirstName, MiddleName, Prefix, Suffix, Nickname, Organization, IsFavorite);
        }
        #endregion
    }
}
