using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
	public static class ContactPhoneNumberUtils
	{
		public static readonly Dictionary<PhoneNumberType, string> TypeToLabelMap = new Dictionary<PhoneNumberType, string>
		{
			{ PhoneNumberType.Work, "Work" },
			{ PhoneNumberType.Mobile, "Mobile" },
			{ PhoneNumberType.FaxWork, "Fax Work" },
			{ PhoneNumberType.Home, "Home" },
			{ PhoneNumberType.FaxHome, "Fax Home" },
			{ PhoneNumberType.Pager, "Pager" },
			{ PhoneNumberType.Custom, "Custom" },
			{ PhoneNumberType.Main, "Main" },
			{ PhoneNumberType.Other, "Other" },
			{ PhoneNumberType.WorkMobile, "Work Mobile" },
			{ PhoneNumberType.Fax, "Fax" },
			{ PhoneNumberType.DIRECT, "Direct" },
			{ PhoneNumberType.Voip, "VoIP" },
			{ PhoneNumberType.Text, "Text" },
			{ PhoneNumberType.Video, "Video" },
			{ PhoneNumberType.ATM, "ATM" },
			{ PhoneNumberType.Assistant, "Assistant" },
			{ PhoneNumberType.Extension, "Extension" },
			{ PhoneNumberType.Voicemail, "Voicemail" },
			{ PhoneNumberType.DialUnmodified, String.Empty },
			{ PhoneNumberType.Unknown, String.Empty }
		};

		public static bool SameNumber(CommonPhoneNumberFormat a, CommonPhoneNumberFormat b)
		{
			if (a == null || b == null)
			{
				return a == b;
			}

			if (!SameSpeedDialDestination(a.SpeedDialDestination, b.SpeedDialDestination))
			{
				return false;
			}

			return
				ContactPhoneNumberFormatter.FormatNumberWithLabel(a) == ContactPhoneNumberFormatter.FormatNumberWithLabel(b);
		}

		private static bool SameSpeedDialDestination(string a, string b)
		{
			return (a ?? string.Empty) == (b ?? string.Empty);
		}

		public static ContactPhoneNumberParameters MakePhoneNumberParameters(ReadonlyContactPhoneNumberData phoneNumber)
		{
			return new ContactPhoneNumberParameters(phoneNumber.Type)
			{
				Label = phoneNumber.Label,
				PhoneNumber = phoneNumber.PhoneNumber,
				OriginalNumber = phoneNumber.OriginalNumber,
				SpeedDialDestination = phoneNumber.SpeedDialDestination,
				TextType = phoneNumber.TextType
			};
		}

		public static string FormattedDefaultPhoneNumber(CommonContactFormat contactData)
		{
			string defaultNumber = contactData.DefaultNumber?.PhoneNumber ?? contactData.PhoneNumbers?.FirstOrDefault()?.PhoneNumber;
			return PhoneNumberUtils.FormatStandardInternalNumber(defaultNumber) ?? string.Empty;
		}

		/// <summary>
		/// Copies the phone number data from one contact to the other
		/// </summary>
		/// <param name="destContact">Contact where the phone number data should be written to</param>
		/// <param name="sourceContact">Contact where the phone number data should be read from</param>
		/// <returns>True if the phone numbers were different and the target had to be updated</returns>
		public static bool ModifyPhoneNumbers(ContactData destContact, ReadonlyContactData sourceContact)
		{
			var currNumbers = sourceContact.PhoneNumbers.ToList();
			var newNumbers = destContact.PhoneNumbers.ToList();

			if (AllNumbersAreTheSame(newNumbers, currNumbers))
			{
				return false;
			}

			RemovePhoneNumbers(destContact, newNumbers);
			AddPhoneNumbers(destContact, currNumbers);

			return true;
		}

		/// <summary>
		/// Compares the dest numbers with the src numbers
		/// </summary>
		/// <param name="destNumbers">Existing phone numbers in the contact to be modified</param>
		/// <param name="srcNumbers">Phone numbers that should exist once the modification is done</param>
		/// <returns>True if the numbers are the same, false otherwise</returns>
		public static bool AllNumbersAreTheSame(this IReadOnlyList<ReadonlyContactPhoneNumberData> destNumbers, IReadOnlyList<ReadonlyContactPhoneNumberData> srcNumbers)
		{
			if (destNumbers.Count != srcNumbers.Count)
			{
				return false;
			}
			return srcNumbers.Where((t, i) => !SameNumber(t, destNumbers[i])).Any() == false;
		}

		private static void RemovePhoneNumbers(ContactData destContact, List<ReadonlyContactPhoneNumberData> destNumbers)
		{
			foreach (var destNumber in destNumbers)
			{
				destContact.RemovePhoneNumber(destNumber);
			}
		}

		private static void AddPhoneNumbers(ContactData destContact, List<ReadonlyContactPhoneNumberData> phoneNumbers)
		{
			foreach (var phoneNumber in phoneNumbers)
			{
				try
				{
					destContact.AddPhoneNumber(MakePhoneNumberParameters(phoneNumber));
				}
				catch (MissingPhoneNumberNumberException)
				{
					Trace.Instance.TraceWarning($"Contact has invalid number, skipping. SourceGuid: {destContact.SourceGuid}");
				}
			}
		}

	}

	public class ContactUnicodeSorter : IComparer<string>
	{
		private static readonly CultureInfo UnicodeCulture = CultureInfo.InvariantCulture;

		public int Compare(string a, string b)
		{
			var prefixLength = Math.Min(a.Length, b.Length);
			var aLower = a.ToLowerInvariant();
			var bLower = b.ToLowerInvariant();

			for (int i = 0; i < prefixLength; i += 1)
			{
				var aChar = StringInfo.GetNextTextElement(aLower, i);
				var bChar = StringInfo.GetNextTextElement(bLower, i);

				var compareResult = CompareChars(aChar, bChar);
				if (compareResult != 0)
				{
					return compareResult;
				}

				// Rather than splitting up every single unicode multi-codepoint character into an array, and needlessly
				// allocating a bunch of memory,
				// just skip ahead in the for loop if we need to
				if (aChar.Length > 1)
				{
					i += 1;
				}
			}

			// All prefixes match, so don't compare as string compares would
			// just sort the shortest first.
			// Our sorting puts the LONGEST on top, according to UX.
			if (a.Length < b.Length)
			{
				return 1;
			}

			if (a.Length > b.Length)
			{
				return -1;
			}

			return 0;
		}

		private static int CompareChars(string a, string b)
		{
			// No fancy optimization here around surrogate pairs, because they should sort 
			// according to the value the represent if you don't care about localization for a 
			// particular locale
			if (a.Length > 1 || b.Length > 1)
			{
				return CompareStrings(a, b);
			}

			var aChar = a[0];
			var bChar = b[0];

			// Sort chars such that letters > numbers > symbols
			if (char.IsLetter(aChar))
			{
				if (!char.IsLetter(bChar))
				{
					return -1;
				}

				return CompareStrings(a, b);
			}

			if (char.IsLetter(bChar))
			{
				return 1;
			}

			if (char.IsNumber(aChar))
			{
				if (!char.IsNumber(bChar))
				{
					return -1;
				}

				return CompareStrings(a, b);
			}

			if (char.IsNumber(bChar))
			{
				return 1;
			}

			// Always sort non-letter, non-number chars such that differing chars
			// always sort the same amongst themselves.
			// This keeps symbols following symbols, rather than being interleaved with other symbols
			return CompareStrings(a, b);

		}

		private static int CompareStrings(string a, string b)
		{
			if (a == b)
			{
				return 0;
			}
			return String.Compare(a, b, UnicodeCulture, CompareOptions.OrdinalIgnoreCase);
		}
	}
}
