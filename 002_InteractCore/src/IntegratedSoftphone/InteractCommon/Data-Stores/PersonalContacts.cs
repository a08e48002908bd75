using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Personal contacts of a system user, kept in the configuration file.
    /// </summary>
    [XmlRoot("PersonalContacts")]
    public class PersonalContacts
    {
        public PersonalContacts()
            : this(new List<ConfigContact>())
        {
        }

        public PersonalContacts(List<ConfigContact> contacts)
        {
            Contacts = contacts ?? new List<ConfigContact>();
        }

        [XmlElement("Contact")]
        public List<ConfigContact> Contacts { get; set; }
    }

    /// <summary>
    /// A personal contact as stored in the configuration file.
    /// </summary>
    [Serializable]
    public class ConfigContact
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Number { get; set; }

        [XmlAttribute]
        public bool IsFavorite { get; set; }
    }
}
