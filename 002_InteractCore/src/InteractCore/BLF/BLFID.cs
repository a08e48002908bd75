using System;
using System.Globalization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Identifier of a BLF node.  The server names nodes either as a number or as "number:suffix";
    /// the number is the base ID that BLF packets carry.
    /// </summary>
    public class BLFID : IComparable
    {
        private const char SuffixSeparator = ':';

        private readonly string idString;

        /// <summary>
        /// CTOR from the numeric node ID.
        /// </summary>
        /// <param name="id">Node ID.</param>
        public BLFID(uint id)
        {
            ID = id;
            idString = null;
        }

        /// <summary>
        /// CTOR from the node ID as the server configuration writes it (decimal, or hex with 0x).
        /// </summary>
        /// <param name="id">Node ID text.</param>
        public BLFID(string id)
        {
            idString = id == null ? string.Empty : id.Trim();
            ID = ParseBase(idString);
        }

        /// <summary>
        /// Numeric node ID.
        /// </summary>
        public uint ID { get; private set; }

        /// <summary>
        /// True if the given ID text names the same base node as this ID.
        /// </summary>
        /// <param name="otherId">Node ID text.</param>
        public bool matchBase(string otherId)
        {
            if (string.IsNullOrEmpty(otherId))
            {
                return false;
            }

            return ParseBase(otherId.Trim()) == ID;
        }

        public override bool Equals(object obj)
        {
            var other = obj as BLFID;
            return other != null && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return (int)ID;
        }

        /// <summary>
        /// Orders IDs by their node number (queues are kept sorted by it).
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as BLFID;
            return other == null ? 1 : ID.CompareTo(other.ID);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(idString) ? ID.ToString(CultureInfo.InvariantCulture) : idString;
        }

        private static uint ParseBase(string text)
        {
            int separator = text.IndexOf(SuffixSeparator);
            string baseText = separator >= 0 ? text.Substring(0, separator) : text;
            uint value;

            if (baseText.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return uint.TryParse(baseText.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? value : 0;
            }

            if (uint.TryParse(baseText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            return uint.TryParse(baseText, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
