using System;
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// <see cref="Enum"/> to identify possible search types.
    /// </summary>
    /// <remarks>Explicit values to legacy <see cref="XmlConfig.SEARCH_TYPE_*"/> values, for consistency with
    /// <see cref="ContactsConfiguration"/>.  Configured as an XsdSimpleType to
    /// simplify serialization and deserialization to/from the database.</remarks>
    public enum SearchType
    {
        [XmlEnum("Unknown")]
        Unknown = 0,
        [XmlEnum("All")]
        All = 1,
        [XmlEnum("FullName")]
        FullName = 2,
        [XmlEnum("FirstName")]
        FirstName = 3,
        [XmlEnum("LastName")]
        LastName = 4,
        [XmlEnum("CompanyName")]
        CompanyName = 5,
        [XmlEnum("Number")]
        Number = 6,
        [XmlEnum("DateTime")]
        DateTime = 7,
        EmailAddress,
        Extension,
        Skype,
        Status,
        WORKPHONENUMBER,
        MOBILEPHONENUMBER,
        CompanyDirectory,
        People,
        Calls,
        Contacts,
        Conversations,
        Notes,
        IMs,
        Name = FullName,
        ALLINFORMATION = All,
        PHONENUMBER = Number,
        EMAIL = EmailAddress
    }
}
