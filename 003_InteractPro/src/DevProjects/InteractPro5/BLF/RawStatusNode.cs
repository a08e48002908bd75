namespace Fensatix.Interact.Data
{
    /// <summary>
    /// A node of a raw extension status packet: a two byte node ID, a one byte length, the node data,
    /// then the extension's two raw status bytes.
    /// </summary>
    public class RawStatusNode : BLFNode
    {
        private const int HeaderLength = 3;
        private const int RawStatusLength = 2;

        private RawStatusNode()
        {
        }

        /// <summary>
        /// The two raw status bytes of the extension.
        /// </summary>
        public ushort RawStatus { get; private set; }

        /// <summary>
        /// Parses a raw status node; null when the data is too short to hold one.
        /// </summary>
        public static RawStatusNode CreateInstance(byte[] data)
        {
            if (data == null || data.Length < HeaderLength + RawStatusLength)
                return null;

            var node = new RawStatusNode();
            node.setNodeID(data, 0, 2);
            node.RawStatus = (ushort)node.generateUint(data, data.Length - RawStatusLength, RawStatusLength);
            node.Valid = true;
            node.DataInitialized = true;
            return node;
        }
    }
}
