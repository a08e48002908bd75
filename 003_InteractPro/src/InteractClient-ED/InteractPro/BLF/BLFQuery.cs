using System;
using System.Net;
using System.Threading;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.BLF
{
    /// <summary>
    /// Asks the phone system for BLF packets over UDP: the query goes to the server's BLF port until packets
    /// arrive, and again when they stop; the connection hears when BLF starts and stops arriving.
    /// </summary>
    public class BLFQuery
    {
        private const int BLF_PORT = 2088;
        private const int QUERY_INTERVAL_MS = 30000;
        private const int SILENCE_TIMEOUT_MS = 60000;

        private readonly UdpBlfConnection connection;
        private readonly IPAddress serverIp;
        private readonly IPAddress myIp;
        private readonly IPAddress mask;
        private readonly object locker = new object();
        private Timer timer;
        private bool receiving;
        private DateTime lastPacket;

        /// <summary>
        /// True when BLF packets arrive; false when they stop.
        /// </summary>
        public event EventHandler<bool> OnGotPacket;

        public BLFQuery(UdpBlfConnection connection, int stationId, IPAddress myIp, IPAddress mask)
        {
            this.connection = connection;
            this.serverIp = connection.ServerIp ?? IPAddress.Broadcast;
            this.myIp = myIp;
            this.mask = mask;
        }

        public void Start()
        {
            lock (locker)
            {
                if (timer == null)
                    timer = new Timer(OnTimer, null, 0, QUERY_INTERVAL_MS);
            }
        }

        public void Stop()
        {
            lock (locker)
            {
                if (timer != null)
                    timer.Dispose();
                timer = null;
            }
            SetReceiving(false);
        }

        /// <summary>
        /// A BLF packet arrived from the server.
        /// </summary>
        public void OnReceivedPacket()
        {
            lastPacket = DateTime.UtcNow;
            SetReceiving(true);
        }

        private void OnTimer(object state)
        {
            if (receiving && (DateTime.UtcNow - lastPacket).TotalMilliseconds > SILENCE_TIMEOUT_MS)
                SetReceiving(false);
            if (!receiving)
                connection.SendPacket(new BLFQueryPacket(serverIp, myIp, mask), new IPEndPoint(serverIp, BLF_PORT));
        }

        private void SetReceiving(bool value)
        {
            if (receiving == value)
                return;
            receiving = value;
            EventHandler<bool> handler = OnGotPacket;
            if (handler != null)
                handler(this, value);
        }
    }
}
