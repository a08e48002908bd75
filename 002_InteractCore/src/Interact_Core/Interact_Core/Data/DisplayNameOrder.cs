using System;
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Order to display contact names in.
    /// </summary>
    /// <remarks>Explicit values to legacy <see cref="XmlConfig.DISPLAY_ORDER_*"/> values, for consistency with
    /// <see cref="ContactsConfiguration"/>.  Configured as an XsdSimpleType to
    /// simplify serialization and deserialization to/from the database.</remarks>
    public enum DisplayOrder
    {
        [XmlEnum("Unknown")]
        Unknown = 0,
        [XmlEnum("FullName")]
        FullName = 1,
        [XmlEnum("FirstName")]
        FirstName = 2,
        [XmlEnum("LastName")]
        LastName = 3,
        [XmlEnum("CompanyName")]
        CompanyName = 4,
        [XmlEnum("Number")]
        Number = 5,
        [XmlEnum("DateTime")]
        DateTime = 6,
        eTabbed,
        eFloating,
        Encountered,
        Initials,
        IdOrder,
        NameIdOrder,
        IdNameOrder,
        Personal,
        SortedAlpha,
        GroupsSortedAlphaPersonsSortedAlpha,
        GroupsSortedAlphaPersonsPersonal,
        CompanySortedAlphaCompanySortedAlpha,
        CompanySortedAlphaPersonsSortedAlpha,
        Default = Unknown,
        FirstLast = FirstName,
        First_Last = FirstName,
        FIRST_NAME = FirstName,
        LastFirst = LastName,
        LastNameFirst = LastName,
        LastNameFirstNameOrder = LastName,
        LastNameCommaFirstName = LastName,
        Alphabetical = FullName,
        AlphabeticalByPhone = Number,
        Extension = Number
    }
}
