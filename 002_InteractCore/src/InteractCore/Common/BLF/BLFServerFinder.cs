/*
 * Listens on a fixed UDP port for status packets and returns the sender of the first valid packet
 * that an earlier call has not already returned. Each packet is parsed with BLFPacket, and its
 * sender is recorded in the static serversFound list through AddIfNew. Because that list grows
 * across calls, each call skips servers already reported.
 */
using Fensatix.Interact.Data;
using Fensatix.Utility;
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

namespace Fensatix.Interact.BLF
{
    public class BlfEventArgs : EventArgs
    {
        private readonly byte[] data;

        public BlfEventArgs(byte[] data)
        {
            this.data = data;
        }

        public byte[] Data
        {
            get { return data; }
        }
    }
    public class BLFServerFinder
    {
        private const int BLF_PORT = 2088;
        private const int RECEIVE_TIMEOUT = 10000;

        public BLFServerFinder()
        {
        }

        private static List<IPAddress> serversFound = new List<IPAddress>();

        public static IPAddress FindServer()
        {
            IPAddress localhost = null;
            UdpClient udpClient = new UdpClient();

            if (udpClient != null)
            {
                IPEndPoint localEp = new IPEndPoint(IPAddress.Any, BLF_PORT);

                //bind the client to any local address 
                //and the BLF port, where the servers send their BLF status 

                udpClient.ExclusiveAddressUse = false;
                // ReuseAddress is set before Bind so this socket can share the port with other
                // listeners on the machine.
                udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udpClient.Client.Bind(localEp);
                udpClient.Client.ReceiveTimeout = RECEIVE_TIMEOUT;

                try
                {
                    bool foundIt = false;
                    int numTimesThrough = 0;
                    // Each valid packet from an already known sender bumps numTimesThrough, so
                    // with two known servers, three repeats (counts 0, 1, 2) end the loop; invalid
                    // packets never count toward this limit.
                    while (foundIt == false && numTimesThrough <= serversFound.Count)
                    {
                        // Mono restarts an interrupted Receive with the whole timeout; Poll keeps it
                        if (!udpClient.Client.Poll(RECEIVE_TIMEOUT * 1000, SelectMode.SelectRead))
                        {
                            // 10000 times 1000 is ten seconds in the microseconds Poll expects;
                            // silence that long ends the search through the catch below.
                            throw new SocketException((int)SocketError.TimedOut);
                        }
                        var receivedResults = udpClient.Receive(ref localEp);
                        var packet = new BLFPacket(receivedResults);
                        if (packet.Valid)
                        {
                            // Set even for a known sender, so reaching the repeat limit returns
                            // the last known server; null comes back when no valid packet arrived
                            // before the timeout.
                            localhost = packet.SenderAddress;
                            if (AddIfNew(localhost))
                            {
                                foundIt = true;
                            }
                            else
                            {
                                numTimesThrough++;
                            }
                        }
                    }
                }
                catch (SocketException ex)
                {
                    Trace.Instance.TraceError(ex);
                }
                udpClient.Close();

                udpClient = null;
            }
            return (localhost);
        }

        private static bool AddIfNew(IPAddress address)
        {
            bool alreadyKnown = serversFound.Find(delegate (IPAddress ip) { return ip.Equals(address); }) != null;
            if (!alreadyKnown)
            {
                serversFound.Add(address);
            }
            return !alreadyKnown;
        }
    }
}
