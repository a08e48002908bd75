using Fensatix.Interact.Data;

namespace Fensatix.Interact.BLF
{
    /// <summary>
    /// A BLF packet received over UDP: its bytes, and the packet read from them (a reply when it answers a query).
    /// </summary>
    public class BlfUdpPacket : BlfEventArgs
    {
        private BlfUdpPacket(byte[] data)
            : base(data)
        {
            var packet = new BLFPacket(data);
            Packet = packet.Type == BLFPacket.PacketType.QResp ? new BLFPacket.BLFReply(data) : packet;
        }

        /// <summary>
        /// The packet read from the datagram.
        /// </summary>
        public BLFPacket Packet { get; private set; }

        public static BlfUdpPacket Parse(byte[] data)
        {
            return new BlfUdpPacket(data);
        }
    }
}
