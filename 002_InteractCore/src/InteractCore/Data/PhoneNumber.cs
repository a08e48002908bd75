using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
	public class PhoneNumber
	{
		[XmlEnum] public DeprecatedPhoneNumberType Type;
		private string number;

		public PhoneNumber(DeprecatedPhoneNumberType type, string number)
		{
			Type = type;
			Number = number;
		}

		[XmlAttribute]
		public string Number
		{
			get
			{
				return number;
			}
			set
			{
				number = value;
			}
		}
	}

	/// <summary>
	/// Class to Write and Read contact phone numbers, providing additional parameters
	/// such as the current "Primary" number selection.
	/// </summary>
	public class PhoneNumbers : Dictionary<DeprecatedPhoneNumberType, string>
	{
		private DeprecatedPhoneNumberType primaryNumberType;

		/// <summary>
		/// Converts this Dictionary into an array of PhoneNumber.
		/// </summary>
		[XmlArray] public PhoneNumber[] Numbers
		{
			// A new array is built on each read, in dictionary order. Editing it does not change
			// the dictionary.
			get { return (from pair in this select new PhoneNumber(pair.Key, pair.Value)).ToArray(); }
		}

		public List<string> NumbersList
		{
			get { return this.Values.ToList(); }
		}

		/// <summary>
		/// The Dial Number currently selected as "Primary."
		/// </summary>
		[XmlAttribute]
		public string PrimaryNumber => ContainsKey(PrimaryNumberType) ? this[PrimaryNumberType] : null;

		/// <summary>
		/// The PhoneNumberType currently selected as "Primary."
		/// </summary>
		[XmlAttribute]
		public DeprecatedPhoneNumberType PrimaryNumberType
		{
			get
			{
				return primaryNumberType;
			}
			set
			{
				primaryNumberType = value;
			}
		}
	}
}
