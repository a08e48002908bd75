/*
 * Contract for a BLF server link: start it with a server address, port and station, stop it, and
 * raise events for packets received.
 */
using System;
using System.Net;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.BLF
{
    public interface BlfConnection
    {
        IPAddress ServerIp { get; }
        IPAddress MyIp { get; }
        event EventHandler<bool> ReceivingBlf;
        event EventHandler<BlfEventArgs> EventReceived;
        bool Start(IPAddress serverIp, int port, int stationId);
        void Stop();
        void NotifyGotPacket(BLFPacket blfPkt);
    }
}
