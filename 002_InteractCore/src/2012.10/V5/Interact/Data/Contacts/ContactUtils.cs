/*
 * Reconciles contact records with edited parameters, builds speed dials and extensions from
 * contacts, derives device identity strings, and classifies contacts and source accounts by fixed
 * source ids. ModifyContact copies the scalar fields, then runs three phone-number steps in a
 * fixed order: drop numbers the parameters lack, add numbers the contact lacks, then resolve the
 * default number against the result. Device identity is the environment user name and machine
 * name, compared against the text after the first ':' of a stored device name.
 * NullContactImageData is one shared empty image.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using System.Linq;

namespace Fensatix.Interact.Data.Contacts {
	public static class ContactUtils {
		const int ImageHeight = 100;
		const int ImageWidth = 100;
		private const int MinDeviceSearchLength = 2;
		public const int MaxNameFieldLength = 64;
		public const int MaxPrefixSuffixFieldLength = 32;
		public const int MaxPhoneNumberFieldLength = 32;
		public const int MaxPhoneNumberLabelFieldLength = 32;

		const int ManuallyCreatedSourceId = 5;
		const int AutoAttendantSourceId = 7;
		const int ConferenceCenterSourceId = 8;
		const int DoorRelaySourceId = 128;
		const string DeviceSpecificContactSource = "Interact";

		public static void ModifyContact(ContactData contact, ContactParameters parameters) {
			contact.Prefix = parameters.Prefix;
			contact.FirstName = parameters.FirstName;
			contact.MiddleName = parameters.MiddleName;
			contact.LastName = parameters.LastName;
			contact.Suffix = parameters.Suffix;
			contact.Organization = parameters.Organization;
			contact.IsFavorite = parameters.IsFavorite;
			contact.VoiceMailEnabled = parameters.VoiceMailEnabled;
			contact.Nickname = parameters.Nickname;
			contact.NotifyOnPark = parameters.NotifyOnPark;

			// Removal runs before adding, and the default is resolved only after both, so a
			// default that exists only among newly added numbers can still be found.
			RemovedNonExistantParameterPhoneNumbers(parameters, contact);
			SetOrAddPhoneNumbers(parameters, contact);
			AssignDefaultNumber(parameters, contact);

			var ignoredParametersRet = contact.AddOrReplaceImage(parameters.Image);
		}

		private static void RemovedNonExistantParameterPhoneNumbers(ContactParameters parameters, ContactData contact) {
			// Iterating a copy means removing numbers from the contact does not change the
			// sequence being looped over.
			var contactNumbersToRemove = contact.PhoneNumbers.ToList();
			// A contact number is kept when any parameter number matches it by SameNumber, not by
			// reference.
			foreach (var numberToRemove in contactNumbersToRemove.Where(existing => !parameters.PhoneNumbers.Any(param => ContactPhoneNumberUtils.SameNumber(param, existing)))) {
				contact.RemovePhoneNumber(numberToRemove);
			}
		}

		private static void SetOrAddPhoneNumbers(ContactParameters parameters, ContactData contact) {
			// A number the contact cannot accept because it has no number text is logged as a
			// warning with the contact's source guid, and the loop moves on to the next one.
			foreach (var phoneNumber in NumbersNotInAContact(parameters.PhoneNumbers, contact.PhoneNumbers)) {
				try {
					var dontcare = contact.AddPhoneNumber(phoneNumber);
				}
				catch (MissingPhoneNumberNumberException) {
					Trace.Instance.TraceWarning("Source contact data missing phone number: " + contact.SourceGuid);
				}
			}
		}

		private static System.Collections.Generic.IEnumerable<CommonPhoneNumberFormat> NumbersNotInAContact(System.Collections.Generic.IEnumerable<CommonPhoneNumberFormat> paramNumbers, System.Collections.Generic.IEnumerable<CommonPhoneNumberFormat> contactNumbers) {
			// Lazy filter: yields each parameter number that has no SameNumber match among the
			// contact's numbers.
			return paramNumbers.Where(key => !contactNumbers.Any(item => ContactPhoneNumberUtils.SameNumber(item, key)));
		}

		private static void AssignDefaultNumber(ContactParameters parameters, ContactData contact) {
			var defaultNumberInContact = contact.PhoneNumbers.FirstOrDefault(x => ContactPhoneNumberUtils.SameNumber(x, parameters.DefaultNumber));
			// When a non-null default has no match, the error is logged and the contact's existing
			// default stays unchanged; otherwise the match is stored, which may be null.
			if (defaultNumberInContact == null && parameters.DefaultNumber != null) {
				Trace.Instance.TraceError(string.Format("Unable to find default phone number in parameter values: {0} on contact {1}", parameters.DefaultNumber, contact.SourceGuid));
				return;
			}
			contact.DefaultNumber = defaultNumberInContact;
		}

		public static byte[] GetResizedImageBytesFromFile(string fileName) {
			// Images are resized to the fixed 100 by 100 constants.
			return ImageUtil.GetResizedImageBytesFromFile(fileName, ImageHeight, ImageWidth);
		}

		public static SpeedDial CreateSpeedDialFromContact(ReadonlyContactData contact) {
			var first = contact.PhoneNumbers.FirstOrDefault();
			// A contact with no phone numbers gives a speed dial whose number and destination are
			// empty strings.
			return new SpeedDial((first == null ? null : first.PhoneNumber) ?? string.Empty, ContactDisplayNameFromContact(contact), (first == null ? null : first.SpeedDialDestination) ?? string.Empty) { IsFavorite = contact.IsFavorite };
		}

		public static SystemExt CreateSystemExtensionFromContact(ReadonlyContactData contact) {
			// First throws InvalidOperationException when the contact has no phone numbers; the
			// last name alone becomes the extension's name.
			return new Extension(contact.PhoneNumbers.First().PhoneNumber, contact.LastName, "", 0) { IsFavorite = contact.IsFavorite };
		}

		private static string ContactDisplayNameFromContact(ReadonlyContactData contactData) {
			var userName = UserNameFromContact(contactData);
			// The display name is used only when longer than MinDeviceSearchLength, so "Ann" (3
			// characters) is kept but "Al" (2) falls back to Organization.
			return userName.DisplayName.Length > MinDeviceSearchLength ? userName.DisplayName : contactData.Organization;
		}

		public static string GetThisDeviceShortName() {
			return DeviceSpecificContactSource;
		}

		public static string GetThisDeviceFullName() {
			// For user "u1" on machine "m1" this gives "Interact - u1 - m1".
			return GetThisDeviceShortName() + " - " + DeviceIdentifier();
		}

		private static string DeviceIdentifier() {
			return System.Environment.UserName + " - " + System.Environment.MachineName;
		}

		public static bool IsLocallyManagedAccount(ReadonlySourceAccountData account) {
			return GetDeviceIdentifierForAccount(account) == DeviceIdentifier();
		}

		public static bool IsLocallyManagedDevice(string deviceGuidAndName) {
			// Takes the segment between the first and second ':'; for "g:u1 - m1" that is "u1 -
			// m1". A null input or one with no ':' yields null, which never equals the non-null
			// identifier.
			var deviceIdentifier = deviceGuidAndName == null ? null : deviceGuidAndName.Split(new[] { ':' }).Skip(1).FirstOrDefault();
			return deviceIdentifier == DeviceIdentifier();
		}

		public static string GetDeviceIdentifierForAccount(ReadonlySourceAccountData account) {
			var deviceGuidAndName = account.DeviceName;
			// Same parsing as IsLocallyManagedDevice, with the placeholder text substituted when
			// no segment is found.
			var deviceIdentifier = deviceGuidAndName == null ? null : deviceGuidAndName.Split(new[] { ':' }).Skip(1).FirstOrDefault();
			return deviceIdentifier ?? "Missing User Identifier";
		}

		public static string GetDeviceShortNameForAccount(ReadonlySourceAccountData account) {
			var deviceGuidAndName = account.DeviceName;
			// Split always returns at least one element, so a non-null name yields the text before
			// the first '|', or the whole name when there is none.
			var shortDeviceName = deviceGuidAndName == null ? null : deviceGuidAndName.Split(new[] { '|' }).FirstOrDefault();
			return shortDeviceName ?? "Missing User Identifier";
		}

		public static UserName UserNameFromContact(this ReadonlyContactData contact) {
			return new UserName(ContactPhoneNumberUtils.FormattedDefaultPhoneNumber(contact),
								contact.Prefix,
								contact.FirstName,
								contact.MiddleName,
								contact.LastName,
								contact.Suffix
								) { Nickname = contact.Nickname };
		}

		public static string CreateFreshSourceGuid() {
			return System.Guid.NewGuid().ToString();
		}

		public static bool IsFensatixBased(this ReadonlySourceAccountData source) {
			// Only source id 5 counts; other ids return false.
			return source.Id == ManuallyCreatedSourceId;
		}

		public static byte[] GetRecompressedImageBytes(byte[] bytes, int compressionLevel) {
			return Utility.ImageUtil.GetRecompressedImageBytes(bytes, compressionLevel);
		}

		public static bool DontDisplaySourceAccount(int sourceId) {
			return DisplaySourceAccount(sourceId) == false;
		}

		public static bool DisplaySourceAccount(int sourceId) {
			// Only the door relay source id, 128, is hidden.
			return sourceId != DoorRelaySourceId;
		}

		public static bool IsAutoAttendant(ReadonlyContactData contact) {
			return contact.Source.Id == AutoAttendantSourceId;
		}

		public static bool IsConferenceCenter(ReadonlyContactData contact) {
			return contact.Source.Id == ConferenceCenterSourceId;
		}

		public static bool IsDoorRelay(ReadonlyContactData contact) {
			return contact.Source.Id == DoorRelaySourceId;
		}
	}

	/// <summary>
	/// Singleton with a private constructor; it reports no image, empty ids, and the same
	/// zero-length byte array to every caller.
	/// </summary>
	public class NullContactImageData : ReadonlyContactImageData, CommonContactImageFormat {
		readonly byte[] bytes = new byte[0];

		NullContactImageData() {
		}

		public static readonly NullContactImageData Instance = new NullContactImageData();
		public bool HasImage { get { return false; } }
		public string UniqueId { get { return string.Empty; } }
		public string ServerId { get { return string.Empty; } }
		public byte[] Bytes { get { return bytes; } }
	}
}
