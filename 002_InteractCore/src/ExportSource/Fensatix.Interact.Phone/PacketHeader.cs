namespace App
{
    /// <summary>
    /// The 2 byte header in front of every PC/P frame: the top 2 bits of the first byte hold
    /// the protocol version (1), the other 14 bits the payload length, big-endian.
    /// The payload (command or event number, tags, pad byte) follows, then the 4 byte trailer BA BA BE BE.
    /// </summary>
    public class PacketHeader
    {
        public const int Length = 2;
        public const int Version = 1;
        public const int MaxDataLen = 0x3FFF;

        private readonly int dataLen;
        private readonly bool valid;

        /// <summary>
        /// Header of an outgoing frame carrying dataLen payload bytes
        /// </summary>
        public PacketHeader(int dataLen)
        {
            this.dataLen = dataLen;
            valid = dataLen >= 0 && dataLen <= MaxDataLen;
        }

        /// <summary>
        /// Header read from the first 2 bytes of buf
        /// </summary>
        public PacketHeader(byte[] buf)
        {
            if (buf != null && buf.Length >= Length && IsHeaderStart(buf[0]))
            {
                dataLen = ((buf[0] & 0x3F) << 8) | buf[1];
                valid = true;
            }
        }

        /// <summary>
        /// True when b can be the first byte of a header
        /// </summary>
        public static bool IsHeaderStart(byte b)
        {
            return (b >> 6) == Version;
        }

        public bool IsValid
        {
            get { return valid; }
        }

        public int DataLen
        {
            get { return dataLen; }
        }

        public byte[] ToBytes()
        {
            return new byte[] { (byte)((Version << 6) | ((dataLen >> 8) & 0x3F)), (byte)dataLen };
        }
    }
}
