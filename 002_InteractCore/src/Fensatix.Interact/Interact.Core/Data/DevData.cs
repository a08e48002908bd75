/*
 * Holds one directory path string that XmlSerializer reads and writes under the XML type name Dev.
 */
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    [XmlType(TypeName = "Dev")]
    public class DevData
    {
        string _softphoneDir;

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor.
		/// </summary>
		public DevData()
        {
        }

        public string SoftphoneDir
        {
            get
            {
                return _softphoneDir;
            }

            set
            {
				_softphoneDir = value;
            }
        }
    }
}
