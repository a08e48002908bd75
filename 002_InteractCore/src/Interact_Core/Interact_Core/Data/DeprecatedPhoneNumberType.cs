/*
 * Legacy phone number types that XmlSerializer writes under their XmlEnum names. Values run from
 * Unknown at 0 to Other at 11 by declaration order, and the remark ties that order to a native
 * table. Reordering would therefore break the mapping.
 */
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Possible phone number types.
    /// </summary>
    /// <remarks>1:1 enumeration map -> static const char * const PbPhoneNumberTypes[] @ system_db.cxx</remarks>
    public enum DeprecatedPhoneNumberType
    {
        [XmlEnum("Unknown")]
        Unknown = 0,
        [XmlEnum("Primary")]
        Primary,
        [XmlEnum("Business")]
        Business,
        [XmlEnum("Business2")]
        Business2,
        [XmlEnum("Mobile")]
        Mobile,
        [XmlEnum("Company")]
        Company,
        [XmlEnum("Assistant")]
        Assistant,
        [XmlEnum("Home")]
        Home,
        [XmlEnum("Home2")]
        Home2,
        [XmlEnum("Car")]
        Car,
        [XmlEnum("Callback")]
        Callback,
        [XmlEnum("Other")]
        Other
    }
}
