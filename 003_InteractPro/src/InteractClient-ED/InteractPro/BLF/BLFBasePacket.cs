using System;
using System.Net;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// A BLF packet the client sends: the BLF magic, version and packet type, then the packet's own data
    /// (the server address follows the header when the packet names its server).
    /// </summary>
    public abstract class BLFBasePacket : BLFPacket
    {
        /// <summary>
        /// Size of the header every sent packet starts with: magic (2 bytes), version, type.
        /// </summary>
        protected const int BASE_PRIVATE_DATA_SIZE = 4;

        /// <summary>
        /// Position of the subscription result in a subscription answer.
        /// </summary>
        protected const int SUCCESS_SUBSCRIBE_BYTE_OFFSET = 4;

        private const int VERSION_OFFSET = 2;
        private const int TYPE_OFFSET = 3;
        private const int SERVER_IP_OFFSET = BASE_PRIVATE_DATA_SIZE;

        private byte[] packetData;

        protected BLFBasePacket()
        {
        }

        protected BLFBasePacket(PacketType type, IPAddress serverIP)
        {
            Bytes[TYPE_OFFSET] = (byte)type;
            if (serverIP != null)
            {
                byte[] address = serverIP.GetAddressBytes();
                Array.Copy(address, 0, Bytes, SERVER_IP_OFFSET, address.Length);
            }
        }

        /// <summary>
        /// The packet's bytes as sent; sub classes fill in their part.
        /// </summary>
        public virtual byte[] PrivateData
        {
            get { return Bytes; }
        }

        /// <summary>
        /// Size of the packet in bytes.
        /// </summary>
        protected abstract int packetSize();

        private byte[] Bytes
        {
            get
            {
                if (packetData == null)
                {
                    packetData = new byte[packetSize()];
                    packetData[0] = (byte)(MagicID >> 8);
                    packetData[1] = (byte)(MagicID & 0xFF);
                    packetData[VERSION_OFFSET] = BLFVersion;
                }
                return packetData;
            }
        }

        /// <summary>
        /// The packet's bytes, to be sent or written into.
        /// </summary>
        public static implicit operator byte[](BLFBasePacket packet)
        {
            return packet.Bytes;
        }
    }

    public partial class BLFPacket
    {
        /// <summary>
        /// The server's answer to a BLF query: it names the server that sends the BLF packets.
        /// </summary>
        public class BLFReply : BLFPacket
        {
            public BLFReply(byte[] data)
                : base(data)
            {
            }

            /// <summary>
            /// Address of the server that answered.
            /// </summary>
            public IPAddress ServerIp
            {
                get { return SenderAddress; }
            }
        }
    }
}
