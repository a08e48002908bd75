using System;
using System.Collections.Generic;
using System.Net;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Interface for a BLFPacket object
    /// </summary>
    public interface IBLFPacket
    {
        /// <summary>
        /// Gets if the BLFPacket is valid
        /// </summary>
        bool Valid { get; }

        /// <summary>
        /// Gets if the BLFPacket has data
        /// </summary>
        bool HasData { get; }

        /// <summary>
        /// Gets or sets the list of BLFNodes in the BLFPacket
        /// </summary>
        List<IBLFNode> Nodes { get; set; }

        /// <summary>
        /// Gets or sets the sender IP
        /// </summary>
        IPAddress SenderAddress { get; set; }

        /// <summary>
        /// Gets the packet type
        /// </summary>
        BLFPacket.PacketType Type { get; }

        /// <summary>
        /// Indicates if the IP addresses match
        /// </summary>
        /// <param name="ip">The IP address</param>
        /// <returns>If the IP address matches</returns>
        bool MatchingIP(IPAddress ip);

        /// <summary>
        /// Indicates if the packet is a relay packet for the given sender
        /// </summary>
        /// <param name="senderIP">The sender IP address</param>
        /// <returns>If the packet is a relay packet</returns>
        bool IsRelayPacket(IPAddress senderIP);

        /// <summary>
        /// Indicates if the packet is a proxy packet for the given sender
        /// </summary>
        /// <param name="senderIP">The sender IP address</param>
        /// <returns>If the packet is a proxy packet</returns>
        bool IsProxyPacket(IPAddress senderIP);
    }
}
