/*
 * Contact list filters; Unknown is 0 and the XmlEnum members count up from it to Favorites at 4.
 */
using System;
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// <see cref="Enum"/> to identify possible contact filters.
    /// </summary>
    public enum DisplayFilterType
    {
        [XmlEnum("Unknown")]
        Unknown = 0,
        [XmlEnum("Personal")]
        Personal,
        [XmlEnum("Directory")]
        Directory,
        [XmlEnum("System")]
        System,
        [XmlEnum("Favorites")]
        Favorites,
        /// <summary>
        /// All through ShowOutlook (5 to 8) have no XmlEnum, so XmlSerializer writes their member
        /// names as they stand.
        /// </summary>
        All,
        MOBILE,
        PRESENCE,
        ShowOutlook,
        /// <summary>
        /// Aliases only: for example ShowServer equals Directory (2), and SentToDevicesOnly equals
        /// MOBILE (6).
        /// </summary>
        SYSTEM = System,
        PERSONAL = Personal,
        DIRECTORY = Directory,
        ALL = All,
        ShowLocal = Personal,
        ShowServer = Directory,
        SentToDevicesOnly = MOBILE
    }
}
