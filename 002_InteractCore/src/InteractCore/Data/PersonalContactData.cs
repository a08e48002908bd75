/*
 * Holds a personal contact's name, organization, phone numbers, default number and source account,
 * filled in from another contact record by ModifyFrom and exposed through the read-only contact
 * interfaces. Phone numbers live in a list guarded by a lock, and readers always get a copy of it.
 * Setting DefaultNumber raises PrimaryNumberChanged only when the number really differs. The
 * constructors can replace a long source guid with its SHA-256 hex digest and keep the original
 * alongside.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;

namespace Fensatix.Interact.Data
{
	public class PersonalContactData : Favorite, ReadonlyContactData, CommonContactFormat
	{
		/// <summary>
		/// A single hash instance is shared by every contact, so the constructor locks on it to
		/// keep concurrent constructions from using it at the same time.
		/// </summary>
		private static readonly SHA256 sha_256 = SHA256.Create();

		/// <summary>
		/// Set only when the source guid was hashed; otherwise it stays null.
		/// </summary>
		private readonly string originalSourceGuid;
		private ReadonlyContactPhoneNumberData defaultNumber;
		private readonly List<ReadonlyContactPhoneNumberData> phoneNumbers;
		private readonly object phonenumberLock = new object();

		public event PrimaryNumberChangeHandler PrimaryNumberChanged;

		public UserName Name { get; set; }

		public string FullName => Name.FullName;

		public string DisplayName => Name.DisplayName;
		
		public string ServerUid { get; set; }

		public string ChangesetId => string.Empty;

		public string SourceGuid { get; }

		public string FirstName { get => Name.FirstName; set => Name.FirstName = value; }

		/// <summary>The made-up details of a sample contact (null for a real contact).</summary>
		public GeneratedContactData GeneratedContact { get; set; }

		public string LastName => Name.LastName;

		public string MiddleName => Name.MiddleName;

		public string Prefix => Name.Title;

		public string Suffix => Name.Suffix;

		public string Nickname => Name.Nickname;

        public string Organization { get; set; }

        IEnumerable<CommonPhoneNumberFormat> CommonContactFormat.PhoneNumbers => PhoneNumbers;

		public string SourceIdentifier { get; set; }

		public IEnumerable<ReadonlyContactPhoneNumberData> PhoneNumbers
		{
			get
			{
				lock (phonenumberLock)
				{
					// Returns a copy, so callers can enumerate it while SetPhoneNumbers clears and
					// refills the list.
					return phoneNumbers.ToList();
				}
			}
		}

		public ReadonlySourceAccountData Source { get; set; } = new SimpleSourceAccountData();

        CommonPhoneNumberFormat CommonContactFormat.DefaultNumber => DefaultNumber;

        public ReadonlyContactPhoneNumberData DefaultNumber
		{
			get
			{
				return defaultNumber;
			}
			set
			{
				if (!ContactPhoneNumberUtils.SameNumber(defaultNumber, value))
				{
					// Two nulls never raise the event, even if SameNumber reports them as
					// different.
					if (defaultNumber == null && value == null) return;
					defaultNumber = value;
					OnPrimaryNumberChanged();
				}
			}
		}

		public ReadonlyContactPhoneNumberData AutoSelectPhoneNumber
		{
			get
			{
				if (!string.IsNullOrEmpty(DefaultNumber?.PhoneNumber))
				{
					return DefaultNumber;
				}
				// Used only when the default has no number: the one non-empty, non-SIP number
				// wins. With zero or two candidates (say a mobile and a work number), the result
				// is null.
				var validNumbers = PhoneNumbers.Where(number => !string.IsNullOrEmpty(number.PhoneNumber) && number.Type != PhoneNumberType.SipAddress).ToList();
				return validNumbers.Count == 1 ? validNumbers[0] : null;
			}
		}

		public ReadonlyContactImageData Image { get; set; } = NullContactImageData.Instance;

        CommonContactImageFormat CommonContactFormat.Image => Image;

        public ContactGroup Group => Source?.Group ?? ContactGroup.ANY;

        public bool CanEdit { get; private set; }

        public string OriginalSourceGuid => originalSourceGuid;

		public bool VoiceMailEnabled => true;

		public bool CanSetImage => true;

		public bool Parkable { get; private set; }

		public bool NotifyOnPark { get; private set; }

		public bool HasOrganization => !string.IsNullOrEmpty(Organization) == true;

        public object SourceName
		{
			get
			{
				// Fensatix-based sources show the fixed localized personal-account name instead of
				// their own name.
				if (!Source.IsFensatixBased())
				{
                    return Source.SourceName;
                }
				return UIStrings.Contacts_AccountFensatixPersonal;
			}
		}

		public string DeviceName => Source.DeviceNameDescription;

		private PersonalContactData(string sourceGuid, IEnumerable<ReadonlyContactPhoneNumberData> phoneNumbers, bool hashSourceGuid)
		{
			// A guid of 12 characters or fewer is kept as is. A longer one becomes 64 lowercase
			// hex characters, two for each of the 32 hash bytes.
			if (hashSourceGuid && sourceGuid.Length > 12)
			{
				byte[] hash;
				lock (sha_256) hash = sha_256.ComputeHash(Encoding.UTF8.GetBytes(sourceGuid));
				SourceGuid = hash.Aggregate(string.Empty, (current, b) => current + $"{b:x2}");
				originalSourceGuid = sourceGuid;
			}
			else
			{
				SourceGuid = sourceGuid;
			}

			// Stores the caller's objects as they are; only SetPhoneNumbers wraps numbers in
			// snapshots.
			this.phoneNumbers = phoneNumbers.ToList();

			// An empty name keeps FullName, FirstName and the other name accessors from hitting
			// null before ModifyFrom runs.
			Name = new UserName(string.Empty);
		}

		internal PersonalContactData(string sourceGuid, string uid, IEnumerable<ReadonlyContactPhoneNumberData> phoneNumbers) : this(sourceGuid, phoneNumbers, true)
		{
			Name.Uid = uid;
		}
		
		public static PersonalContactData CreateLocallyOwnedContact(string sourceGuid, IEnumerable<ReadonlyContactPhoneNumberData> phoneNumbers)
		{
			return new PersonalContactData(sourceGuid, phoneNumbers, false);
		}

		/// <summary>
		/// Goes through the hashing constructor, which stores userName as the name's Uid.
		/// </summary>
		public static PersonalContactData CreateSampleContact(string sourceGuid, string userName, IEnumerable<ReadonlyContactPhoneNumberData> phoneNumbers)
		{
			return new PersonalContactData(sourceGuid, userName, phoneNumbers);
		}

		/// <summary>The digits of the contact's default (or only) number, safe to put in a command line.</summary>
		public static string GetSafeProxyMessageString(PersonalContactData contact)
		{
			// Only digits survive, so "(12) 345-67" gives "1234567". A null contact or no
			// auto-selected number gives an empty string.
			string number = contact?.AutoSelectPhoneNumber?.PhoneNumber ?? string.Empty;
			return new string(number.Where(char.IsDigit).ToArray());
		}

		/// <summary>The contact's name as shown in the contact list.</summary>
		public static string GetContactName(PersonalContactData contact)
		{
			return contact?.DisplayName ?? string.Empty;
		}
		
		/// <summary>
		/// Passes syncUserPreferences as true, so favorite state and the default number are copied
		/// too. If the source's numbers count as unchanged, the list keeps the source's own number
		/// objects rather than snapshots.
		/// </summary>
		public PersonalContactData(ReadonlyContactData contactData) : this(contactData.SourceGuid, contactData.PhoneNumbers, true)
		{
			ModifyFrom(contactData, true);
		}

		private void OnPrimaryNumberChanged()
        {
            PrimaryNumberChanged?.Invoke(this);
        }

		private void SetPhoneNumbers(IEnumerable<ReadonlyContactPhoneNumberData> phoneNumbers)
		{
			// The sequence is materialized before the lock is taken, so the caller's enumeration
			// never runs while the lock is held.
			if (!(phoneNumbers is IReadOnlyList<ReadonlyContactPhoneNumberData> numbers))
				numbers = phoneNumbers.ToList();

			lock (phonenumberLock)
			{
				// An unchanged set of numbers leaves the list, and its existing objects,
				// untouched.
				if (this.phoneNumbers.AllNumbersAreTheSame(numbers)) return;
				this.phoneNumbers.Clear();
				foreach (ReadonlyContactPhoneNumberData number in numbers)
				{
					this.phoneNumbers.Add(new PhoneNumberSnapshot(number));
				}
			}
		}
		
		/// <summary>
		/// Copies every field at construction, so later changes to the source number object do not
		/// show through.
		/// </summary>
		private class PhoneNumberSnapshot : ReadonlyContactPhoneNumberData, CommonPhoneNumberFormat
		{
			private readonly PhoneNumberType type;
			private readonly string label;
			private readonly string number;
			private readonly string originalNumber;
			private readonly string speedDialNumber;
			private readonly string smsType;

			public PhoneNumberSnapshot(ReadonlyContactPhoneNumberData d)
			{
				type = d.Type;
				label = d.Label;
				number = d.PhoneNumber;
				originalNumber = d.OriginalNumber;
				speedDialNumber = d.SpeedDialDestination;
				smsType = d.TextType;
			}

			public PhoneNumberType Type => type;

			public string Label => label;

            public string PhoneNumber => number;

            public string OriginalNumber => originalNumber;

            public string SpeedDialDestination => speedDialNumber;

            public string TextType => smsType;
        }

		public void ModifyFrom(ReadonlyContactData contactData, bool syncUserPreferences)
		{
			// Phone numbers are replaced before the default number is set. With
			// syncUserPreferences false, the favorite flag and default number keep their current
			// values.
			Name = contactData.UserNameFromContact();

			Organization = contactData.Organization;

			if (syncUserPreferences)
			{
				IsFavorite = contactData.IsFavorite;
			}

			SetPhoneNumbers(contactData.PhoneNumbers);

			if (syncUserPreferences)
			{
				DefaultNumber = contactData.DefaultNumber;
			}

			CanEdit = contactData.CanEdit;
			Source = contactData.Source;
			ServerUid = contactData.ServerUid;
			Parkable = contactData.Parkable;
			NotifyOnPark = contactData.NotifyOnPark;

			// A present image is copied into a SimpleContactImageData; otherwise the shared null
			// instance is used.
			if (contactData.Image.HasImage)
				Image = new SimpleContactData.SimpleContactImageData(contactData.Image);
			else
				Image = NullContactImageData.Instance;
		}
	}
}
