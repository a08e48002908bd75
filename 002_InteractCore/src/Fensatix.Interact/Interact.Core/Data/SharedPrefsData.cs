/*
 * Wraps one preferences string so XmlSerializer can store it as an element under the type name
 * SharedPrefs.
 */
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
	[XmlType(TypeName = "SharedPrefs")]
	public class SharedPrefsData
	{
		string _sharedprefsdata;

		public SharedPrefsData()
		{
		}

		public string SharedPrefsDataString
		{
			get
			{
				return _sharedprefsdata;
			}

			set
			{
				_sharedprefsdata = value;
			}
		}
	}
}
