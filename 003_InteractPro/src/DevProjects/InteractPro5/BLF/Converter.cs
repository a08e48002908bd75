using System.Globalization;

namespace Fensatix.Interact.BLF
{
    /// <summary>
    /// Conversions of the BLF parser.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// An extension number as the text that names its node.
        /// </summary>
        public static string NumberToString(uint number)
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }
    }
}
