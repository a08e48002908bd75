using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Display visibility of the contact list.
    /// </summary>
    /// <remarks>Explicit values to legacy <see cref="XmlConfig.DISPLAY_VIS_*"/> values, for consistency with
    /// <see cref="ContactsConfiguration"/>.  Configured as an XsdSimpleType to
    /// simplify serialization and deserialization to/from the database.</remarks>
    public enum DisplayVisibility
    {
        [XmlEnum("Unknown")]
        Unknown = 0,
        [XmlEnum("HighVisibility")]
        HighVisibility = 1,
        [XmlEnum("LowVisibility")]
        LowVisibility = 2,
        ShowAll,
        HideOffline
    }
}
