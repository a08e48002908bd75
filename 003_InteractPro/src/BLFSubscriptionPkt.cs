using System;

namespace Fensatix.Interact.Data
{
    public class BLFSubscriptionPkt : BLFBasePacket
    {
        private const int MANAGED_BASE_PACKET_SIZE = 20;
        private const int SUBSCRIBE_SUCCESS_OFFSET = 4;
        private readonly byte[] m_subscribePacket = { 0x51, 0xFE, 0xE3, 0x02, 0x03, 0xE9, 0xFF, 0x0C, 0x18, 0xD8, 0x15, 0x1F, 0x02, 0xA6, 0xD1, 0x16, 0x1A, 0x21, 0x5B, 0x42 };
        private readonly byte[] m_unSubscribePacket = { 0x51, 0xFE, 0xE3, 0x02, 0x03, 0xE9, 0xFF, 0x0C, 0x18, 0xD8, 0x15, 0x1F, 0x02, 0xA6, 0xD1, 0x16, 0x02, 0x62, 0x00, 0x00 };

        public bool Subscribe
        {
            set
            {
                if (value)
                {
                    // Bytes before SUBSCRIBE_SUCCESS_OFFSET in PrivateData are left unchanged; the
                    // remaining 16 bytes (20 - 4) are overwritten with the table's tail.
                    Array.Copy(m_subscribePacket, SUBSCRIBE_SUCCESS_OFFSET, base.PrivateData, SUBSCRIBE_SUCCESS_OFFSET, m_subscribePacket.Length - SUBSCRIBE_SUCCESS_OFFSET);
                }
                else
                {
                    Array.Copy(m_unSubscribePacket, SUBSCRIBE_SUCCESS_OFFSET, base.PrivateData, SUBSCRIBE_SUCCESS_OFFSET, m_unSubscribePacket.Length - SUBSCRIBE_SUCCESS_OFFSET);
                }
            }
        }

        public override byte[] PrivateData
        {
            get
            {
                // A fresh 20-byte array is returned, so writes by the caller never reach the base
                // buffer. Bytes before BASE_PRIVATE_DATA_SIZE stay zero.
                byte[] result = new byte[MANAGED_BASE_PACKET_SIZE];
                Array.Copy(base.PrivateData, BASE_PRIVATE_DATA_SIZE, result, BASE_PRIVATE_DATA_SIZE, MANAGED_BASE_PACKET_SIZE - BASE_PRIVATE_DATA_SIZE);
                return result;
            }
        }

        /// <summary>
        /// Fixed at 20, the length of both subscribe tables.
        /// </summary>
        protected override int packetSize()
        {
            return MANAGED_BASE_PACKET_SIZE;
        }

        internal byte[] LoadPrivateData(bool successfulSubscription, byte[] receivedBytes)
        {
            Array.Copy(receivedBytes, SUCCESS_SUBSCRIBE_BYTE_OFFSET, base.PrivateData, SUCCESS_SUBSCRIBE_BYTE_OFFSET, SUCCESS_SUBSCRIBE_BYTE_OFFSET + 2);
            return base.PrivateData;
        }
    }
}
