// Stand-in of the Fensatix phone-system server (PBX): the BLF status it sends over UDP to the BLF port (2088),
// where the client's "Find server" (BLFServerFinder) listens. It sends from and to 127.0.0.1 only.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PbxServer
{
    internal static class ServerFinder
    {
        public const int BlfPort = 2088;   // BLFServerFinder.BLF_PORT
        private const int IntervalMilliseconds = 1000;

        private static readonly object Lock = new object();
        private static UdpClient udp;
        private static Timer timer;
        private static Pbx latest;

        /// <summary>Sends the status of the phone system started last, once a second, to 127.0.0.1's BLF port.</summary>
        public static void Start(Pbx pbx)
        {
            lock (Lock)
            {
                latest = pbx;
                if (timer != null) return;
                udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                timer = new Timer(_ => Send(), null, 0, IntervalMilliseconds);
            }
        }

        private static void Send()
        {
            byte[] packet;
            lock (latest.Lock) packet = Blf.StatusPacket(latest);
            try { udp.Send(packet, packet.Length, new IPEndPoint(IPAddress.Loopback, BlfPort)); }
            catch (SocketException) { }   // nobody is listening: the next status goes out a second later
        }
    }
}
