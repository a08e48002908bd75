using System;
using System.Net;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.BLF
{
    /// <summary>
    /// BLF connection whose packets arrive inside the PCP connection to the phone instead of over UDP.
    /// </summary>
    public class BlfOverPcpConnection : BlfConnection
    {
        private readonly PCPConnection connection;
        private bool receiving;

        public BlfOverPcpConnection(PCPConnection connection)
        {
            this.connection = connection;
            ServerIp = IPAddress.Any;
            MyIp = IPAddress.Any;
        }

        public IPAddress ServerIp { get; private set; }
        public IPAddress MyIp { get; private set; }
        public event EventHandler<bool> ReceivingBlf;
        public event EventHandler<BlfEventArgs> EventReceived;

        /// <summary>
        /// Ask the phone to forward BLF packets over PCP; the port and station are those of the PCP connection.
        /// </summary>
        public bool Start(IPAddress serverIp, int port, int stationId)
        {
            if (connection == null || !connection.IsConnected)
            {
                return false;
            }
            ServerIp = serverIp ?? connection.IPAddress ?? IPAddress.Any;
            connection.BlfReceived -= OnBlfReceived;
            connection.BlfReceived += OnBlfReceived;
            connection.Send(new EnableBlfOverPcpCmd(true));
            return true;
        }

        public void Stop()
        {
            if (connection == null)
            {
                return;
            }
            connection.BlfReceived -= OnBlfReceived;
            if (connection.IsConnected)
            {
                connection.Send(new EnableBlfOverPcpCmd(false));
            }
            SetReceiving(false);
        }

        /// <summary>
        /// A BLF packet was read from this connection: BLF is flowing.
        /// </summary>
        public void NotifyGotPacket(BLFPacket blfPkt)
        {
            SetReceiving(true);
        }

        private void OnBlfReceived(object sender, byte[] data)
        {
            EventReceived?.Invoke(this, new BlfEventArgs(data));
        }

        private void SetReceiving(bool value)
        {
            if (receiving == value)
            {
                return;
            }
            receiving = value;
            ReceivingBlf?.Invoke(this, value);
        }
    }
}
