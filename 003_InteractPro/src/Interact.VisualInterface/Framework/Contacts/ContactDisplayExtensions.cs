namespace Fensatix.Interact.Data.Contacts
{
	using System.Linq;

	/// <summary>
	/// What the contact tiles read off a contact beyond its plain fields.
	/// </summary>
	public static class ContactDisplayExtensions
	{
		extension(ReadonlyContactData contact)
		{
			/// <summary>
			/// The contact's whole name (prefix, first, middle, last, suffix).
			/// </summary>
			public string FullName => contact.UserNameFromContact().FullName;

			/// <summary>
			/// The address the contact is reached at: its default number, else its first number.
			/// </summary>
			public string SipAddress => contact.DefaultNumber?.PhoneNumber ?? contact.PhoneNumbers?.FirstOrDefault()?.PhoneNumber;
		}

		extension(ReadonlyContactData contact)
		{
			/// <summary>
			/// The name shown for the contact (its display name, else its number).
			/// </summary>
			public string Name
			{
				get
				{
					string fullName = contact.FullName;
					return string.IsNullOrWhiteSpace(fullName) ? ContactPhoneNumberUtils.FormattedDefaultPhoneNumber(contact) : fullName;
				}
			}

			/// <summary>
			/// The user's own settings for the contact (whether it is a favorite).
			/// </summary>
			public ContactUserPreferences UserPreferences => new ContactUserPreferences(contact.IsFavorite);

			/// <summary>
			/// A contact with no name and no company is only a work number; others are persons.
			/// </summary>
			public ContactType ContactType =>
				string.IsNullOrWhiteSpace(contact.FirstName) && string.IsNullOrWhiteSpace(contact.LastName) && string.IsNullOrWhiteSpace(contact.Organization)
					? ContactType.WorkNumber
					: ContactType.Person;
		}

		extension(ReadonlyContactData contact)
		{
			/// <summary>
			/// Whether calls can be parked for the contact.
			/// </summary>
			public bool IsParkable => contact.Parkable;

			/// <summary>
			/// The status of the system user on the contact's extension.
			/// </summary>
			public RedDot.UserStatus Status
			{
				get
				{
					string number = contact.FirstATMPhoneNumber()?.PhoneNumber;
					User user = string.IsNullOrEmpty(number) || Server.UserManager.Instance.Users == null
						? null
						: Server.UserManager.Instance.Users.Find(u => u.Extension == number);
					if (user == null)
					{
						return RedDot.UserStatus.Unknown;
					}
					switch (user.State)
					{
						case UserState.Idle:
							return RedDot.UserStatus.Available;
						case UserState.Unregistered:
						case UserState.Unknown:
							return RedDot.UserStatus.Offline;
						default:
							return RedDot.UserStatus.Busy;
					}
				}
			}

			/// <summary>
			/// The contact's ghost image shows a smile: its user is available.
			/// </summary>
			public bool IsSmileyFace => contact.Status == RedDot.UserStatus.Available;

			/// <summary>
			/// The contact's ghost image shows a frown: its user is busy.
			/// </summary>
			public bool IsFrownyFace => contact.Status == RedDot.UserStatus.Busy;

			/// <summary>
			/// The contact's ghost image shows the away face: its user is offline.
			/// </summary>
			public bool IsJerkWithCribNotes => contact.Status == RedDot.UserStatus.Offline;
		}

		extension(PersonalContactData contact)
		{
			/// <summary>
			/// Whether the contact is one of the user's favorites.
			/// </summary>
			public bool AllowFavorite
			{
				get => contact.IsFavorite;
				set => contact.IsFavorite = value;
			}

			/// <summary>
			/// The number the contact is called on by default: its default number, else its only number.
			/// </summary>
			public ReadonlyContactPhoneNumberData PrimaryNumber
			{
				get => contact.AutoSelectPhoneNumber;
				set => contact.DefaultNumber = value;
			}

			/// <summary>
			/// Whether the company line is shown (the contact has a company).
			/// </summary>
			public bool ShowOrganization => contact.HasOrganization;

			/// <summary>
			/// The contact's title.
			/// </summary>
			public string ProfessionalTitle => contact.Name?.Title ?? string.Empty;

			/// <summary>
			/// A call through the paired Bluetooth phone needs a number to dial.
			/// </summary>
			public bool IsBluetoothCallAllowed => contact.AutoSelectPhoneNumber != null;

			/// <summary>
			/// An intercom call needs an extension.
			/// </summary>
			public bool IsIntercomAllowed => contact.PhoneNumbers.Any(number => number.Type == PhoneNumberType.ATM && !string.IsNullOrEmpty(number.PhoneNumber));
		}

		/// <summary>
		/// Takes the fields of another contact.
		/// </summary>
		public static void ModifyFromContact(this PersonalContactData contact, ReadonlyContactData source, bool syncUserPreferences)
		{
			contact.ModifyFrom(source, syncUserPreferences);
		}

		extension(ReadonlyContactData contact)
		{
			/// <summary>
			/// The contact as a speed dial.
			/// </summary>
			public SpeedDial SpeedDial => ContactUtils.CreateSpeedDialFromContact(contact);
		}

		/// <summary>
		/// The speed dial the contact stands for.
		/// </summary>
		public static SpeedDial UnderlyingSystemExt(this ReadonlyContactData contact)
		{
			return contact.SpeedDial;
		}

		/// <summary>
		/// The contact as a system user.
		/// </summary>
		public static User ToUser(this ReadonlyContactData contact)
		{
			return new User(contact) { IsFavorite = contact.IsFavorite };
		}

		public static bool CanPark(this ReadonlyContactData contact)
		{
			return contact != null && contact.Parkable;
		}

		public static bool CanNotifyOnPark(this ReadonlyContactData contact)
		{
			return contact != null && contact.NotifyOnPark;
		}

		/// <summary>
		/// The contact's name, first name first.
		/// </summary>
		public static string DisplayNameFirstLast(this ReadonlyContactData contact)
		{
			UserName name = contact.UserNameFromContact();
			name.LastNameFirst = false;
			return name.DisplayName;
		}

		/// <summary>
		/// The contact's name, last name first.
		/// </summary>
		public static string DisplayNameLastFirst(this ReadonlyContactData contact)
		{
			UserName name = contact.UserNameFromContact();
			name.LastNameFirst = true;
			return name.DisplayName;
		}

		extension(CommonPhoneNumberFormat number)
		{
			/// <summary>
			/// The number as stored.
			/// </summary>
			public string Number => number.PhoneNumber;

			/// <summary>
			/// The number as the lists show it.
			/// </summary>
			public string FormattedNumber => Fensatix.Interact.UI.PhoneNumberHelper.FormatPhoneNumberForDisplay(number.PhoneNumber);
		}

		extension(User user)
		{
			/// <summary>
			/// The digits dialled to reach the user.
			/// </summary>
			public string FaxSequence => string.IsNullOrEmpty(user.SystemPhone) ? user.Extension : user.SystemPhone;

			/// <summary>
			/// The number the user's tile shows.
			/// </summary>
			public string NumberType => user.Extension;
		}

		extension(SystemExt ext)
		{
			/// <summary>
			/// The name the extension is shown with.
			/// </summary>
			public string DisplayName => ext.ContactLabelText;
		}

		/// <summary>
		/// The contact's first system (extension) number, else its default number.
		/// </summary>
		public static ReadonlyContactPhoneNumberData FirstATMPhoneNumber(this ReadonlyContactData contact)
		{
			return contact.PhoneNumbers?.FirstOrDefault(number => number.Type == PhoneNumberType.ATM) ?? contact.DefaultNumber;
		}

		/// <summary>
		/// Sets whether the contact's name is shown last name first.
		/// </summary>
		public static void UpdateNameOrder(this ReadonlyContactData contact, bool lastNameFirst)
		{
			UserName name = (contact as PersonalContactData)?.Name;
			if (name != null)
			{
				name.LastNameFirst = lastNameFirst;
			}
		}
	}
}

namespace Fensatix.Interact.Data.Contacts
{
	/// <summary>
	/// What kind of entry a contact is.
	/// </summary>
	public enum ContactType
	{
		Person,
		WorkNumber
	}

	/// <summary>
	/// The user's own settings for a contact.
	/// </summary>
	public class ContactUserPreferences
	{
		public ContactUserPreferences(bool isFavorite)
		{
			IsFavorite = isFavorite;
		}

		public bool IsFavorite { get; }
	}
}

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// How numbers are dialled out of the phone system.
	/// </summary>
	public static class DialingUtilities
	{
		/// <summary>
		/// The number with the external dialling prefix in front, unless it already has it.
		/// </summary>
		public static string ApplyExternalDialingPrefix(string number, string externalDialingPrefix)
		{
			if (string.IsNullOrEmpty(number) || string.IsNullOrEmpty(externalDialingPrefix) || number.StartsWith(externalDialingPrefix))
			{
				return number;
			}
			return externalDialingPrefix + number;
		}
	}
}

namespace Fensatix.Interact.UI.Framework.Contacts
{
	using System.Linq;
	using Fensatix.Interact.Data;
	using Fensatix.Interact.Data.Contacts;

	/// <summary>
	/// What the system contact tiles read off a contact (found before the contacts manager's names in this namespace).
	/// </summary>
	public static class SystemContactDisplayExtensions
	{
		extension(ReadonlyContactData contact)
		{
			/// <summary>
			/// The system extension of the contact, made from its details.
			/// </summary>
			public SystemExt Extension => ContactUtils.CreateSystemExtensionFromContact(contact);
		}

		/// <summary>
		/// The contact's company.
		/// </summary>
		public static string Company(this ReadonlyContactData contact)
		{
			return contact?.Organization ?? string.Empty;
		}

		/// <summary>
		/// The extension as a plain system extension (it is one already).
		/// </summary>
		public static SystemExt ToSystemExt(this Extension extension)
		{
			return extension;
		}

		extension(PersonalContactData contact)
		{
			/// <summary>
			/// The contact's extension (its first system number), or an empty string.
			/// </summary>
			public string Extension => contact.PhoneNumbers.FirstOrDefault(number => number.Type == PhoneNumberType.ATM)?.PhoneNumber ?? string.Empty;
		}
	}
}

namespace Fensatix.Interact.Data.RedDot
{
	/// <summary>
	/// The status of the user on a system extension.
	/// </summary>
	public enum UserStatus
	{
		Unknown,
		Available,
		Busy,
		Offline
	}
}

namespace Fensatix.Interact.Utility
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	/// <summary>
	/// Feature counts the contact tiles and the contacts area record.
	/// </summary>
	public static class ContactFeatureUsageExtensions
	{
		/// <summary>
		/// Counts one use of the feature, unless the callback says the use is being taken back.
		/// </summary>
		public static void Increment(this FeatureUsageTracker tracker, string featureName, Func<bool> toBeRemovedCallback)
		{
			if (toBeRemovedCallback != null && toBeRemovedCallback())
			{
				return;
			}
			tracker.LogFeatureUse(featureName);
		}

		/// <summary>
		/// Counts one use of the feature.
		/// </summary>
		public static void EnqueueFeatureUsage(this FeatureUsageTracker tracker, string featureName)
		{
			tracker.LogFeatureUse(featureName);
		}

		/// <summary>
		/// Counts one use of the feature after the delay (ms), if it is still to be counted then.
		/// </summary>
		public static void EnqueueFeatureUsage(this FeatureUsageTracker tracker, string featureName, Func<bool> shouldLog, int delay)
		{
			tracker.LogFeatureDelayed(featureName, shouldLog, delay);
		}
	}

	/// <summary>
	/// How a search match is shown on a tile's labels.
	/// </summary>
	public static class SearchResultDisplayExtensions
	{
		extension(SearchResultInfo match)
		{
			/// <summary>
			/// The matched text a label must contain to show the match.
			/// </summary>
			public string Text => match.SearchItem;

			/// <summary>
			/// The text to highlight on the label.
			/// </summary>
			public string Highlight => match.SearchItem;
		}
	}

	/// <summary>
	/// Paints the child renderers of a control into its graphics.
	/// </summary>
	public static class ControlRendererExtensions
	{
		/// <summary>
		/// Paints each visible renderer at its location.
		/// </summary>
		public static void Render(this Graphics graphics, IEnumerable<ControlRenderer> renderers)
		{
			foreach (ControlRenderer renderer in renderers)
			{
				Control control = renderer as Control;
				if (control != null && !control.Visible)
				{
					continue;
				}

				GraphicsState state = graphics.Save();
				graphics.TranslateTransform(renderer.Location.X, renderer.Location.Y);
				renderer.PaintToOtherControl(graphics);
				graphics.Restore(state);
			}
		}
	}
}
