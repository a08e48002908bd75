using System;
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// <see cref="Enum"/> to identify search preference (contains or starts with).
    /// </summary>
    /// <remarks>Explicit values to legacy <see cref="XmlConfig.SEARCH_PREF_*"/> values, for consistency with
    /// <see cref="ContactsConfiguration"/>.  Configured as an XsdSimpleType to
    /// simplify serialization and deserialization to/from the database.</remarks>
    public enum SearchPref
    {
        [XmlEnum("Unknown")]
        Unknown = 0,
        [XmlEnum("Contains")]
        Contains = 1,
        [XmlEnum("StartsWith")]
        StartsWith = 2,
        FirstName,
        Begins = StartsWith
    }
}
