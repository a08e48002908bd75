using System;
using System.Net;
using System.Net.Sockets;
using Fensatix.Utility;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Tests one server address of a batch: whether its SIP port and its BLF port accept connections, and
    /// which local address reaches it.
    /// </summary>
    public class SipBlfProbe
    {
        private const int ConnectTimeoutMs = 3000;

        private readonly string address;
        private readonly string sipPort;
        private readonly string blfPort;
        private readonly string localPort;

        public SipBlfProbe(string address, string sipPort, string blfPort, string localPort)
        {
            this.address = address;
            this.sipPort = sipPort;
            this.blfPort = blfPort;
            this.localPort = localPort;
        }

        /// <summary>
        /// Set to stop the probe; a cancelled probe reports failure.
        /// </summary>
        public bool Cancelled { get; set; }

        /// <summary>
        /// True when the SIP port accepted a connection.
        /// </summary>
        public bool SipResult { get; private set; }

        /// <summary>
        /// Local address the connection to the server came from.
        /// </summary>
        public string LocalAddress { get; private set; }

        /// <summary>
        /// Runs the test.
        /// </summary>
        /// <returns>true when both the SIP and the BLF port are reachable</returns>
        public bool Run()
        {
            if (Cancelled || string.IsNullOrEmpty(address))
            {
                return false;
            }

            IPEndPoint localEnd;
            SipResult = TryConnect(sipPort, ParsePort(localPort), out localEnd);
            if (localEnd != null)
            {
                LocalAddress = localEnd.Address.ToString();
            }

            if (!SipResult || Cancelled)
            {
                return false;
            }

            IPEndPoint ignored;
            return string.IsNullOrEmpty(blfPort) || TryConnect(blfPort, 0, out ignored);
        }

        private bool TryConnect(string port, int bindPort, out IPEndPoint localEnd)
        {
            localEnd = null;
            int remotePort = ParsePort(port);
            if (remotePort <= 0)
            {
                return false;
            }

            using (var client = new TcpClient())
            {
                try
                {
                    if (bindPort > 0)
                    {
                        try
                        {
                            client.Client.Bind(new IPEndPoint(IPAddress.Any, bindPort));
                        }
                        catch (SocketException)
                        {
                            // the local port is taken; any port will do for the test
                        }
                    }

                    IAsyncResult connect = client.BeginConnect(address, remotePort, null, null);
                    if (!connect.AsyncWaitHandle.WaitOne(ConnectTimeoutMs) || Cancelled)
                    {
                        return false;
                    }
                    client.EndConnect(connect);
                    localEnd = client.Client.LocalEndPoint as IPEndPoint;
                    return true;
                }
                catch (Exception e)
                {
                    Trace.Instance.TraceVerbose(string.Format("Probe of {0}:{1} failed: {2}", address, port, e.Message));
                    return false;
                }
            }
        }

        private static int ParsePort(string text)
        {
            int port;
            return int.TryParse(text, out port) && port > 0 && port < 65536 ? port : 0;
        }
    }
}
