using System;
using System.ComponentModel;
using System.Net;

using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Phone.PCP;
using Fensatix.Utility;

namespace App
{
    /// <summary>
    /// A PC/P connection that finds its way to the phone by itself: Start runs the reconnect steps
    /// (the handset's address, a fresh address from the server, the spoof port) on this connection
    /// until one connects, and keeps retrying in the background after the connection drops.
    /// </summary>
    public class BackgroundPCPConnection : PCPConnectionImpl, PcpConnectionFactory
    {
        private readonly ReconnectStrategy reconnect;

        public BackgroundPCPConnection(ConnectionInfoProvider connectionInfo, byte[] proto, ServerLoginInfo loginInfo, BackgroundWorker bw)
            : base(proto, loginInfo, bw)
        {
            reconnect = new ReconnectStrategy(connectionInfo, this);
        }

        /// <summary>
        /// Connect to the phone (returns once a step succeeded or all failed)
        /// </summary>
        public bool Start()
        {
            PCPConnection connection = reconnect.TryConnect();
            bool connected = connection != null && connection.IsConnected;
            Trace.Instance.TraceVerbose("BackgroundPCPConnection.Start connected=" + connected);
            return connected;
        }

        public PCPConnection TryConnectDirect(IPAddress ipAddress, int port)
        {
            if (ipAddress == null)
                return null;
            ConnectDirectly(ipAddress, port, true);
            return this;
        }

        public PCPConnection TryConnectSpoof(IPAddress ipAddress, int port)
        {
            if (ipAddress == null)
                return null;
            ConnectThroughSpoofPort(ipAddress, port, true);
            return this;
        }
    }
}
