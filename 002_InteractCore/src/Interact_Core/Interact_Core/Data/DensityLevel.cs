using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Display density of the contact list.
    /// </summary>
    /// <remarks>Explicit values to legacy <see cref="XmlConfig.DISPLAY_VIS_*"/> values, for consistency with
    /// <see cref="ContactsConfiguration"/>.  Configured as an XsdSimpleType to
    /// simplify serialization and deserialization to/from the database.</remarks>
    public enum DensityLevel
    {
        [XmlEnum("Unknown")]
        Unknown = 0,
        [XmlEnum("UltraDense")]
        UltraDense = 1,
        [XmlEnum("NearUltraDense")]
        NearUltraDense = 2,
        [XmlEnum("MoreDense")]
        MoreDense = 3,
        [XmlEnum("Dense")]
        Dense = 4,
        [XmlEnum("DenseRow")]
        DenseRow = 5,
        [XmlEnum("Row")]
        FullInfo = 6,
        None, NONE, Empty, SingleLine, Compact, Small, Medium, Normal, Standard, Relaxed, Spacious, Large, ExtraLarge
    }
}
