/*
 * Wraps a raw RTP datagram, checks its version bits and header flag, and copies out the bytes
 * after the fixed and contributing-source header.
 */
using System;

namespace Fensatix.Interact.Phone
{
    public class RTPPacket
    {
        private const int VERSION = 2;
        private const int HEADER_LENGTH = 12;
        private const int NO_FLAGS = 0;

        public RTPPacket(byte[] data)
        {
            // At least one byte must follow the 12-byte fixed header.
            if (data == null || data.Length <= HEADER_LENGTH)
            {
                throw new Exception("Invalid RTP Data");
            }
            Data = data;
        }

        private byte[] Data { get; set; }

        public bool IsValid => CheckVersion();

        private bool CheckVersion()
        {
            // The low nibble counts 4-byte entries, so 0x82 means version 2 and needs 12+8+1=21
            // bytes.
            if ((((Data[0] >> 6) & 0x3) == VERSION) && ((Data[0] & 0x10) == NO_FLAGS))
            {
                return (HEADER_LENGTH + 4 * (Data[0] & 0xF) + 1 <= Data.Length);
            }
            return false;
        }

        /// <summary>
        /// Bytes 2 and 3, read big-endian.
        /// </summary>
        private int DataLength => (Data[2] << 8) | Data[3];

        public byte[] Payload
        {
            get
            {
                int headerSize = HEADER_LENGTH + 4 * (Data[0] & 0xF);
                int payloadSize = Data.Length - headerSize;
                byte[] payload = new byte[payloadSize];
                System.Array.Copy(Data, headerSize, payload, 0, payloadSize);
                return payload;
            }
        }
    }
}
