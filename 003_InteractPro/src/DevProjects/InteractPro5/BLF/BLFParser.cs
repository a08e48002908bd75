/*
 * Turns a received byte buffer into a BLFPacket whose node list is filled by a parser chosen from
 * the packet's Type. ParsePacket reads four bytes at offset 4 as an IPv4 address, drops the
 * seven-byte sub-header and passes the rest to one of five node parsers. The length-prefixed
 * parsers walk the buffer one node at a time, copying each node out and replacing the buffer with
 * what remains, until it is empty or too short. The multisite parser instead maps bitmap bits onto
 * an extension list that the constructor builds once from EmbeddedBinaryReader values. The whole
 * parse runs under a per-instance lock, so concurrent calls on one parser run one after another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data;
using Fensatix.Utility;
using Singletons;
using System.Net;

namespace Fensatix.Interact.BLF
{
    public class BLFParser
    {
        // byte counts
        private const int c_iStatusHeaderLength = 3;
        /// <summary>
        /// Size of the IPv4 address that ParsePacket copies from offset 4 of the packet.
        /// </summary>
        private const int c_iIPAddressLength = 4;
        /// <summary>
        /// Number of leading packet bytes removed before the node parsers see the data.
        /// </summary>
        private const int c_iSubHeaderLength = 7;
        private const int c_iStatusNodeLength = 8;
        private const int c_iMultisiteNodeLength = 5;
        /// <summary>
        /// Fixed part of a call-log node; the node's variable length in byte 2 is added to it.
        /// </summary>
        private const int c_iCallLogSinceReset = 4;
        /// <summary>
        /// Trailing bytes that follow the variable part of each raw status node.
        /// </summary>
        private const int c_iRawStatusLength = 2;

        /// <summary>
        /// Per-instance lock held for all of ParsePacket, including the node parsing.
        /// </summary>
        private readonly object m_objLockCollection;
        /// <summary>
        /// Extension numbers read by index in ParseMultisiteStatus; it is filled only in the
        /// constructor and never changed afterwards.
        /// </summary>
        private readonly List<UInt32> m_lstSwitchExtensions = new List<UInt32>();

        /// <summary>
        /// The extension list must exist before any packet is parsed, so it is built here.
        /// </summary>
        public BLFParser()
        {
            m_objLockCollection = new object();
            SetupSwitchExtesnions();
        }

        /// <summary>
        /// Adds two inclusive ranges in order, each with a start, an end and a step read as Int32
        /// values and cast to UInt32. The bounds and step are read again on every loop test, so the
        /// list holds the first range followed by the second.
        /// </summary>
        private void SetupSwitchExtesnions()
        {
            for (UInt32 uiCount = (UInt32)EmbeddedBinaryReader.ReadInt32(424952); uiCount <= (UInt32)EmbeddedBinaryReader.ReadInt32(424960); uiCount += (UInt32)EmbeddedBinaryReader.ReadInt32(424956))
            {
                m_lstSwitchExtensions.Add(uiCount);
            }
            for (UInt32 uiCount = (UInt32)EmbeddedBinaryReader.ReadInt32(424964); uiCount <= (UInt32)EmbeddedBinaryReader.ReadInt32(424972); uiCount += (UInt32)EmbeddedBinaryReader.ReadInt32(424968))
            {
                m_lstSwitchExtensions.Add(uiCount);
            }
        }

        /// <summary>
        /// Called when a BLF packet is received.
        /// byte[] array of BLF packet data contiains the BLF packet sub header and all the BLF nodes
        /// the BLF packet sub heeader is the first 7 bytes.
        /// the BLF nodes comprise the remaining data.
        /// Data are parsed into node types and assigned appropriately.
        /// </summary>
        /// <param name="blfData"></param>
        public BLFPacket ParsePacket(byte[] blfData)
        {
            BLFPacket blfPacket = null;
            lock (m_objLockCollection)
            {
                // The packet is built from the full buffer, sub-header included, and its Type
                // decides which parser fills RawNodes.
                blfPacket = new BLFPacket(blfData);
                if (null != blfPacket)
                {
                    // Buffers shorter than 8 bytes get no address and are traced, but parsing
                    // still continues.
                    if (blfData.Length >= 4 + c_iIPAddressLength)
                    {
                        byte[] abtIPAddress = new byte[c_iIPAddressLength];
                        Array.Copy(blfData, 4, abtIPAddress, 0, c_iIPAddressLength);
                        blfPacket.IPAddress = new IPAddress(abtIPAddress);
                    }
                    else
                    {
                        Trace.Instance.WriteClientLine(String.Format("BLF_Packet_Size_Error", blfData.Length));
                    }

                    // For example, a 20-byte buffer leaves 13 node bytes; a buffer of 7 bytes or
                    // fewer leaves RawNodes as the packet constructor set it.
                    int iLength = blfData.Length - c_iSubHeaderLength;
                    if (iLength > 0)
                    {
                        byte[] abtNodes = new byte[iLength];
                        // skip over the BLF Packet Subheader
                        Array.Copy(blfData, c_iSubHeaderLength, abtNodes, 0, iLength);

                        switch (blfPacket.Type)
                        {
                            case BLFPacket.PacketType.CallLogSinceReset:
                                blfPacket.RawNodes = ParseCallLogSinceReset(abtNodes);
                                break;

                            case BLFPacket.PacketType.MultisiteStatus:
                                blfPacket.RawNodes = ParseMultisiteStatus(abtNodes);
                                break;

                            case BLFPacket.PacketType.RawExtensionStatus:
                                blfPacket.RawNodes = ParseRawStatus(abtNodes);
                                break;

                            case BLFPacket.PacketType.Status:
                                blfPacket.RawNodes = ParseStatus(abtNodes);
                                break;

                            case BLFPacket.PacketType.SBCAStatus:
                                blfPacket.RawNodes = ParseSBCAStatus(abtNodes);
                                break;

                            // Unknown and unlisted types keep whatever RawNodes the packet already
                            // has.
                            case BLFPacket.PacketType.Unknown:
                            default:
                                break;
                        }
                    }
                }
            }

            return blfPacket;
        }

        /// <summary>
        /// Parses StatusNode data form the provided byte array of raw BLF data.
        /// </summary>
        /// <param name="rawData"></param>
        /// <returns></returns>
        private List<IBLFNode> ParseStatus(byte[] rawData)
        {
            List<IBLFNode> lstNodes = new List<IBLFNode>();

            byte[] data = rawData;
            while (data != null && data.Length > 0)
            {
                // Fewer than 3 bytes cannot hold the length byte at index 2, so parsing stops and
                // the nodes found so far are returned.
                if (data.Length < c_iStatusHeaderLength)
                {
                    Trace.Instance.WriteClientLine(String.Format("BLF_Packet_Size_Error", data.Length));
                    break;
                }
                // Each status node is a 3-byte header plus the count held in byte 2; for example,
                // data[2] = 5 gives an 8-byte node.
                int iStatusNodeLength = c_iStatusHeaderLength + data[2];
                if (data.Length >= iStatusNodeLength)
                {
                    byte[] abtCurrentNode = new byte[iStatusNodeLength];
                    Array.Copy(data, 0, abtCurrentNode, 0, iStatusNodeLength);
                    StatusNode statusNode = StatusNode.CreateInstance(abtCurrentNode);
                    if (null != statusNode)
                    {
                        lstNodes.Add(statusNode);
                    }
                    // The remainder is copied into a new array, so every node is always read from
                    // index 0.
                    if (data.Length > iStatusNodeLength)
                    {
                        int iNewLength = data.Length - iStatusNodeLength;
                        byte[] abtRemainingData = new byte[iNewLength];
                        Array.Copy(data, iStatusNodeLength, abtRemainingData, 0, iNewLength);
                        data = abtRemainingData;
                    }
                    else
                    {
                        data = null;
                    }
                }
                else
                {
                    // A last node that is shorter than its declared length is dropped and parsing
                    // ends, keeping the earlier nodes.
                    Trace.Instance.WriteClientLine(String.Format("BLF_Packet_Success", iStatusNodeLength));
                    data = null;
                }
            }

            return lstNodes;
        }

        /// <summary>
        /// Parses RawStatusNode data form the provided byte array of raw BLF data.
        /// </summary>
        /// <param name="rawData"></param>
        /// <returns></returns>
        private static List<IBLFNode> ParseRawStatus(byte[] rawData)
        {
            byte[] data = rawData;
            List<IBLFNode> lstNodes = new List<IBLFNode>();

            while (data != null && data.Length > 0)
            {
                if (data.Length < c_iStatusHeaderLength)
                {
                    Trace.Instance.WriteClientLine(String.Format("BLF_Packet_Size_Error", data.Length));
                    break;
                }
                // A raw node is header, variable part and a 2-byte tail; for example, data[2] = 4
                // gives 3 + 4 + 2 = 9 bytes.
                int iRawNodeLength = c_iStatusHeaderLength + data[c_iStatusHeaderLength - 1] + c_iRawStatusLength;
                if (data.Length >= iRawNodeLength)
                {
                    byte[] abtCurrentNode = new byte[iRawNodeLength];
                    Array.Copy(data, 0, abtCurrentNode, 0, iRawNodeLength);
                    RawStatusNode rawnode = RawStatusNode.CreateInstance(abtCurrentNode);
                    if (null != rawnode)
                    {
                        lstNodes.Add(rawnode);
                    }
                    if (data.Length > iRawNodeLength)
                    {
                        int iNewLength = data.Length - iRawNodeLength;
                        byte[] abtRemainingData = new byte[iNewLength];
                        Array.Copy(data, iRawNodeLength, abtRemainingData, 0, iNewLength);
                        data = abtRemainingData;
                    }
                    else
                    {
                        data = null;
                    }
                }
                else
                {
                    // A truncated final raw node is dropped and the loop ends with the nodes
                    // already parsed.
                    Trace.Instance.WriteClientLine(String.Format("BLF_Packet_Success", iRawNodeLength));
                    data = null;
                }
            }

            return lstNodes;
        }

        /// <summary>
        /// Parses MultisiteStatusNode data form the provided byte array of raw BLF data.
        /// The data contains nodes for each extension, so this method will create the appropriate
        /// number of MultisiteStatusNode values.
        /// </summary>
        /// <param name="rawData"></param>
        /// <returns></returns>
        private List<IBLFNode> ParseMultisiteStatus(byte[] rawData)
        {
            byte[] data = rawData;
            List<IBLFNode> lstNodes = new List<IBLFNode>();

            while (data != null && data.Length > 0)
            {
                // Records are a fixed 10 bytes: a 2-byte handset bitmap followed by 8 bytes of
                // online bits. A shorter remainder is traced and parsing ends.
                if (data.Length >= 10)
                {
                    // The two bytes are reversed before BitConverter, so on a little-endian host
                    // the first byte becomes the high byte.
                    ushort usHandsetBitmap = BitConverter.ToUInt16(data.Take(2).Reverse().ToArray(), 0);
                    // BitArray numbers bits from the least significant bit of byte 0 upward,
                    // giving 64 bits for the 8 bytes.
                    BitArray ba = new BitArray(data.Skip(2).Take(8).ToArray());
                    int iCount = 0;
                    while (iCount < m_lstSwitchExtensions.Count)
                    {
                        // Index i maps to the most-significant-first bit of every second byte. For
                        // example, i = 0 gives 15 (top bit of byte 1), i = 4 gives 11, i = 8 gives
                        // 31, and i = 32 gives 79, which is past 63 and stops the loop. At most 8
                        // nodes come from each record.
                        int iArrayIndex = (iCount / 8) * 16 + 15 - (iCount % 8);
                        if (iArrayIndex >= ba.Length)
                        {
                            break;
                        }
                        bool bExtensionOnline = ba[iArrayIndex];
                        // Every node built from one record shares that record's handset bitmap,
                        // and its state is set from the chosen bit.
                        MultisiteStatusNode rawnode = MultisiteStatusNode.CreateInstance(Converter.NumberToString(m_lstSwitchExtensions[iCount]), usHandsetBitmap);
                        rawnode.OverrideState((bExtensionOnline) ? BLFState.On : BLFState.Off);
                        if (null != rawnode)
                        {
                            lstNodes.Add(rawnode);
                        }
                        // Only every fourth list entry (0, 4, 8, …) is given a node, and each
                        // record repeats the same entries.
                        iCount += 4;
                    }
                    if (data.Length > 10)
                    {
                        int iNewLength = data.Length - 10;
                        byte[] abtRemainingData = new byte[iNewLength];
                        Array.Copy(data, 10, abtRemainingData, 0, iNewLength);
                        data = abtRemainingData;
                    }
                    else
                    {
                        data = null;
                    }
                }
                else
                {
                    Trace.Instance.WriteClientLine(String.Format("BLF_Packet_Size_Error", data.Length));
                    data = null;
                }
            }

            return lstNodes;
        }

        private List<IBLFNode> ParseCallLogSinceReset(byte[] rawData)
        {
            byte[] data = rawData;
            List<IBLFNode> lstNodes = new List<IBLFNode>();

            while (data != null && data.Length > 0)
            {
                if (data.Length < 3)
                {
                    break;
                }
                // A call-log node is 4 bytes plus the count in byte 2; for example, data[2] = 6
                // gives a 10-byte node.
                int iBLFNodeLength = c_iCallLogSinceReset + data[2];
                if (data.Length >= iBLFNodeLength)
                {
                    byte[] abtCurrentNode = new byte[iBLFNodeLength];
                    Array.Copy(data, 0, abtCurrentNode, 0, iBLFNodeLength);
                    BLFNode statusNode = BLFNode.CreateInstance(abtCurrentNode);
                    if (null != statusNode)
                    {
                        lstNodes.Add(statusNode);
                    }
                    if (data.Length > iBLFNodeLength)
                    {
                        int iNewLength = data.Length - iBLFNodeLength;
                        byte[] abtRemainingData = new byte[iNewLength];
                        Array.Copy(data, iBLFNodeLength, abtRemainingData, 0, iNewLength);
                        data = abtRemainingData;
                    }
                    else
                    {
                        data = null;
                    }
                }
                else
                {
                    // Unlike the status parsers, a short or truncated node here ends parsing
                    // without a trace.
                    data = null;
                }
            }

            return lstNodes;
        }

        /// <summary>
        /// The whole node area becomes one BLFNode, with no walking over node lengths.
        /// </summary>
        private List<IBLFNode> ParseSBCAStatus(byte[] rawData)
        {
            List<IBLFNode> lstNodes = new List<IBLFNode>();
            BLFNode status = BLFNode.CreateInstance(rawData);
            lstNodes.Add(status);
            return lstNodes;
        }
    }
}
