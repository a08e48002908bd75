/*
 * Receives BLF data over UDP. Start checks that a local address can reach the server and prepares
 * a local endpoint. StartUdpBlfConnection then binds a UdpClient, starts a background receive
 * thread and starts a BLFQuery that requests data from the server. Each non-empty datagram is
 * parsed on the serialized execution thread and raised as EventReceived. A SocketException while
 * still connected makes the receive thread tear down and rebuild the connection. Stop clears
 * IsConnected and closes the socket, which ends the blocking Receive, then waits for the receive
 * thread.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Common.Logging;

using Fensatix.Interact.Data;
using Fensatix.Interact.Threading;
using Fensatix.Utility;
namespace Fensatix.Interact.BLF
{
    /// <summary>
    /// Receive BLF data using UDP protocol
    /// </summary>
    public class UdpBlfConnection : BlfConnection
    {
        private const int RETRY_TIMEOUT_MS = 60000;
        /// <summary>
        /// Receive blocks at most this long; when it elapses Receive throws a SocketException,
        /// which the receive thread handles by restarting the connection while IsConnected is still
        /// true.
        /// </summary>
        private const int RECV_TIMEOUT_MS = 30000;

        #region Private Members

        private int Port;
        public IPAddress ServerIp { get; private set; }
        private IPEndPoint LocalPt;
        public IPAddress MyIp { get; private set; }
        private IPAddress Mask;
        private int? StationId;


        /// <summary>
        /// Used to request BLF data from the server
        /// </summary>
        private BLFQuery BlfQuery;
        private bool Running = false;
        private UdpClient _udpClient = null;
        private Thread _udpRecvThread = null;
        private SerializedExecutionThread _udpSerializer;
        #endregion
        /// <summary>
        /// Holds the server address given to Start, so a restart from the receive thread can
        /// restore ServerIp before the new query begins.
        /// </summary>
        private IPAddress _connectedServerIp;

        /// <summary>
        /// True while the UDP socket is open and listened to.
        /// </summary>
        public bool IsConnected { get; private set; }

        #region Events
        /// <summary>
        /// Notify upon change of reception
        /// </summary>
        public event EventHandler<bool> ReceivingBlf;

        /// <summary>
        /// Notification that a BLF event has been received
        /// </summary>
        public event EventHandler<BlfEventArgs> EventReceived;
        #endregion

        #region Ctor

        public UdpBlfConnection()
        {
            IsConnected = false;
        }

        #endregion

        #region Open / Close Methods

        /// <summary>
        /// Start (or restart) the UDP BLF connection.
        /// </summary>
        public bool Start(IPAddress serverIp, int port, int stationId)
        {
            // Stopping first clears IsConnected and closes the old socket, so the old receive loop
            // ends rather than competing for data.
            if (_udpClient != null)
                Stop();
            _connectedServerIp = serverIp;
            if (_udpSerializer != null)
                _udpSerializer.Join();
            _udpSerializer = NetworkUtility.NetworkChangeThread.CreateOwnedThread(Client.UDP_LISTENER_NAME);

            IPAddress myAddr;
            IPAddress myMask;

            // Returns false without opening a socket when no local address for the server is
            // found; myAddr and myMask are later handed to BLFQuery.
            if (!NetworkUtility.HasIPAddress(serverIp, out myAddr, out myMask))
                return false;

            int thisPort;

            do
            {
                // Port 0 leaves the choice of local port to the operating system at Bind time.
                LocalPt = new IPEndPoint(IPAddress.Any, 0);
                thisPort = ((IPEndPoint) LocalPt).Port;
            }
            while (thisPort == port);

            MyIp = myAddr;
            Mask = myMask;
            StationId = stationId;

            // Overwritten after Bind with the port the operating system actually assigned.
            Port = ((IPEndPoint) LocalPt).Port;
            return StartUdpBlfConnection();
        }

        private bool StartUdpBlfConnection()
        {
            if (_udpSerializer != null)
                _udpSerializer.Join();
            _udpSerializer = NetworkUtility.NetworkChangeThread.CreateOwnedThread(Client.UDP_LISTENER_NAME);

            ServerIp = _connectedServerIp;
            IsConnected = false;

            _udpClient = new UdpClient();
            if (_udpClient != null)
            {
                try
                {
                    // ReuseAddress lets the bind succeed even when the address is still in use, as
                    // it can be on a restart.
                    _udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    _udpClient.Client.ReceiveTimeout = RECV_TIMEOUT_MS;
                    _udpClient.Client.Bind(LocalPt);
                    // The receive thread reads Port when it builds its endpoint, so it must be set
                    // before that thread starts.
                    Port = ((IPEndPoint) _udpClient.Client.LocalEndPoint).Port;

                    _udpRecvThread = new Thread(UdpRecThread);
                    if (_udpRecvThread != null)
                    {
                        // Must be true before the thread starts, or the receive loop's while
                        // condition would end it at once.
                        IsConnected = true;

                        _udpRecvThread.Start();

                        BlfQuery =
                            new BLFQuery(this, StationId.Value, MyIp, Mask);
                        // Reset to Any so that NotifyGotPacket takes the server address from the
                        // first BLFReply that arrives.
                        ServerIp = IPAddress.Any;
                        BlfQuery.OnGotPacket += OnGotUdpPacket;
                        // Send a request server next
                        BlfQuery.Start();
                    }
                }
                catch (Exception ex)
                {
                    Trace.Instance.Log(LogLevel.Error, ex);
                    // Any setup failure makes StartUdpBlfConnection, and therefore Start, return
                    // false.
                    IsConnected = false;
                }
            }

            return IsConnected;
        }

        private void OnGotUdpPacket(object sender, bool receiving)
        {
            // Copying the delegate first keeps an unsubscribe on another thread from nulling it
            // between the check and the call.
            var del = ReceivingBlf;
            if (del == null)
                return;

            del(this, receiving);
        }

        /// <summary>
        /// Client disconnected, so stop UDP BLF (if enabled)
        /// </summary>
        public void Stop()
        {
            DoStop();
            if (_udpRecvThread != null && !_udpRecvThread.Join(ALCommon.THREAD_JOIN_TIMEOUT))
                Trace.Instance.Log(LogLevel.Error, "UDP thread failed to stop on it's own");

        }
        private void DoStop()
        {
            // Cleared before the socket is closed, so the exception Receive then throws is not
            // treated as a failure that needs a restart.
            IsConnected = false;

            if (BlfQuery != null)
            {
                BlfQuery.Stop();
                BlfQuery.OnGotPacket -= OnGotUdpPacket;
                BlfQuery = null;
            }

            if(_udpClient != null)
                _udpClient.Close();
            _udpClient = null;
            var serializer = _udpSerializer;
            if (serializer != null) serializer.Join();
            _udpSerializer = null;

        }

        #endregion

        #region Receive UDP BLF packets

        private void UdpRecThread()
        {
            // Receive replaces this with the sender's endpoint; the initial value does not filter
            // which senders are accepted.
            var server = new IPEndPoint(IPAddress.Any, Port);
            var trace = Trace.Instance;

            try
            {
                while (IsConnected)
                {
                    var receiveBytes = _udpClient.Receive(ref server);

                    if (receiveBytes.Length > 0)
                    {
                        // ToArray copies the bytes, so the queued parse works on its own buffer.
                        RecvBLF(receiveBytes.ToArray());
                    }
                }
            }
            catch (ThreadAbortException)
            {
                trace.Log(LogLevel.Error, "Thread aborted - encountered a ThreadAbortException");
                // ResetAbort cancels the abort, so the thread can run DoStop and then end
                // normally.
                Thread.ResetAbort();
                DoStop();
            }
            catch (ObjectDisposedException ex)
            {
                trace.Log(LogLevel.Error, ex);
                IsConnected = false;
            }
            catch (SocketException sex)
            {
                if (IsConnected)
                {
                    trace.Log(LogLevel.Error, sex);
                    DoStop();
                    // The restart runs on this thread: it creates a new socket and a new receive
                    // thread, and this one then returns.
                    StartUdpBlfConnection();
                }
            }
            catch (Exception ex)
            {
                trace.Log(LogLevel.Fatal, ex.Message, ex);
                trace.Log(LogLevel.Error, ex);
            }
        }

        private void RecvBLF(byte[] blfData)
        {
            // Parsing and raising EventReceived run on the serialized execution thread, not on the
            // receive thread.
            _udpSerializer.Invoke(() =>
            {
                var tmp = EventReceived;
                if(tmp != null)
                    tmp(this, BlfUdpPacket.Parse(blfData));
            });
        }

        internal int SendPacket(byte[] blfData, IPEndPoint endpoint)
        {
            // This initial value is returned unchanged when SendTo throws.
            int ret = 60001;

            try
            {
                ret = _udpClient.Client.SendTo(blfData, endpoint);
            }
            catch (Exception ex)
            {
                // Send errors after Stop are expected because the socket is closed, so they are
                // logged only while connected.
                if (IsConnected)
                {
                    Trace.Instance.Log(LogLevel.Error, ex);
                }
            }

            return ret;
        }

        /// <summary>
        /// A BLF packet has arrived from the server, notify interests in the 
        /// event.
        /// </summary>
        public void NotifyGotPacket(BLFPacket blfPkt)
        {
            if (blfPkt is BLFPacket.BLFReply)
            {
                // Only the first reply after a (re)start sets ServerIp; later replies leave it
                // unchanged until the next restart resets it to Any.
                if (IPAddress.Any.Equals(ServerIp))
                {
                    ServerIp = ((BLFPacket.BLFReply) blfPkt).ServerIp;
                }
            }

            // Every reported packet, reply or not, is passed on to the query.
            BlfQuery.OnReceivedPacket();
        }

        #endregion
    }
}
