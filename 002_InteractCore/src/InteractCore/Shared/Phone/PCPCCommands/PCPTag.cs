using System;
using System.Text;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// One PC/P tag: 1 byte id, 2 byte big-endian value length, then the value.
    /// Numbers are little-endian (1, 2 or 4 bytes on the wire, widened to 4 by PcpTagReader),
    /// strings are UTF-8 text ended by a 0 byte (the value may hold further 0-separated parts),
    /// booleans are one byte 1 or 0.
    /// </summary>
    public class PCPTag
    {
        public const int HeaderLength = 3;

        private readonly Tag type;
        private byte[] data;

        public PCPTag(Tag type)
        {
            this.type = type;
            this.data = new byte[0];
        }

        public PCPTag(Tag type, byte[] data) : this(type)
        {
            this.data = data ?? new byte[0];
        }

        public PCPTag(Tag type, uint value) : this(type)
        {
            UInt = value;
        }

        public PCPTag(Tag type, string value) : this(type)
        {
            String = value;
        }

        public PCPTag(Tag type, bool value) : this(type)
        {
            Boolean = value;
        }

        public Tag Type
        {
            get { return type; }
        }

        /// <summary>
        /// The raw value bytes
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            set { data = value ?? new byte[0]; }
        }

        /// <summary>
        /// Length of the value in bytes
        /// </summary>
        public int Length
        {
            get { return data.Length; }
        }

        public uint UInt
        {
            get
            {
                uint result = 0;
                int count = Math.Min(data.Length, 4);
                for (int i = count - 1; i >= 0; i--)
                {
                    result = (result << 8) | data[i];
                }
                return result;
            }
            set
            {
                data = new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
            }
        }

        public string String
        {
            get
            {
                // only the one terminating 0 is dropped: some values (call history) hold 0-separated parts
                int end = data.Length;
                if (end > 0 && data[end - 1] == 0)
                    end--;
                return Encoding.UTF8.GetString(data, 0, end);
            }
            set
            {
                byte[] text = Encoding.UTF8.GetBytes(value ?? string.Empty);
                data = new byte[text.Length + 1];
                Array.Copy(text, data, text.Length);
            }
        }

        public bool Boolean
        {
            get { return data.Length > 0 && data[0] != 0; }
            set { data = new byte[] { (byte)(value ? 1 : 0) }; }
        }

        /// <summary>
        /// The value read as a call state number
        /// </summary>
        public CallState State
        {
            get { return new CallState(UInt); }
        }

        /// <summary>
        /// The tag as it goes on the wire
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] bytes = new byte[HeaderLength + data.Length];
            bytes[0] = (byte)type;
            bytes[1] = (byte)(data.Length >> 8);
            bytes[2] = (byte)data.Length;
            Array.Copy(data, 0, bytes, HeaderLength, data.Length);
            return bytes;
        }

        public override string ToString()
        {
            return type + "(" + BitConverter.ToString(data) + ")";
        }
    }
}
