/*
 * Keeps a phone's TCP session with a PCP server. ConnectToServer starts a receive thread that
 * connects with retries, then waits on connectedEvent until authentication succeeds, fails or the
 * socket cannot be opened. The receive side reads framed packets (header, payload, trailer) and
 * resynchronises on bad headers. It parses each payload with PcpCmdFactory and finds a handler by
 * the event's exact type in eventHandlers; most handlers queue work on eventThread and surface the
 * event through PhoneUpdate, ACDUpdate or the other public events. PingTimer sends pings and arms
 * KeepAliveTimer, and Disconnect and Shutdown stop the timers, close stream and socket, and wait
 * for both threads.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.Concurrent;
using Fensatix.Utility;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Phone.PCP;
using Fensatix.Interact.Threading;
using App;

using static System.String;

namespace Fensatix.Interact.Phone
{
    public partial class PCPConnectionImpl : PCPConnection
    {
        /// <summary>
        /// Tracks how far the challenge/welcome exchange has got. OnAuthChallenge and
        /// OnAuthResponse write it, and ProcessAuthChallenge and ProcessWelcome branch on it. The
        /// members are numbered explicitly because the code casts ConstantTable integers to
        /// AuthState and compares (int)authState with ConstantTable integers, so renumbering a
        /// member changes which state those reads select.
        /// </summary>
        private enum AuthState
        {
            Unauthenticated = 0,
            Challenged = 1,
            Authenticating = 2,
            Failed = 3,
            Completed = 4,
        }

        #region Constants

        #region Client Timing
        private const int READ_ITERATION_MS = 20000;
        private const int READ_INITIAL_TIMEOUT = 120000;
        /// <summary>
        /// The three ping intervals hold the same 30000 ms value; the constructor takes the ping
        /// and keep-alive periods it uses from ConstantTable rather than from these constants.
        /// </summary>
        private const int PING_INTERVAL_SM = 30000;
        private const int PING_INTERVAL_LG = 30000;
        private const int PING_INTERVAL_DEFAULT = 30000;
        private const int SOFTPHONE_BACKOFFSOCKET_OPEN_RETRY_COUNT = 5;
        private const int SOFTPHONE_BACKOFFSOCKET_OPEN_DELAY = 60;
        private const int KEEP_ALIVE_SM = 10000;
        private const int KEEP_ALIVE_LG = 10000;
        #endregion
        #endregion

        #region Events

        /// <summary>
        /// Perform Phone functions
        /// </summary>
        public event PhoneEventHandler PhoneUpdate;

        /// <summary>
        /// Raised by OnAcdUpdate for ACD busy-state and ACD login events once authenticated, and by
        /// RaiseAcdCleared with a null event. A handler's false return is traced as a warning.
        /// </summary>
        public event PhoneEventHandler ACDUpdate;

        /// <summary>
        /// Shutdown event for the Phone
        /// </summary>
        public event ShutdownEventHandler DisconnectHandler;

        /// <summary>
        /// Connection event for the Phone
        /// </summary>
        public event ConnectionEventHandler ConnectionNotifyHandler;

        /// <summary>
        /// Event handled to notify a client that the server-side contacts have been
        /// updated
        /// </summary>
        public event EventHandler ContactsUpdated;

        /// <summary>
        /// Event handler to notify a client that a Busy Lamp Field has been received
        /// </summary>
        public event EventHandler<byte[]> BlfReceived;

        /// <summary>
        /// Event handler to notify a client that the phone is reconfiguring.
        /// </summary>
        public event EventHandler ReconfigureReceived;

        /// <summary>
        /// Event handler to notify about reboot timer updates
        /// </summary>
        public event EventHandler<int> RebootTimerUpdate;

        #endregion

        #region Private Variables

        /// <summary>
        /// Static, so one instance is built when the class is first used and is shared by every
        /// connection; both its flag and its integer come from ConstantTable.
        /// </summary>
        public static PCP.SpoofPortInfo SpoofPortNotSupported = new PCP.SpoofPortInfo(ConstantTable.ReadInt(38689) != 0, null, ConstantTable.ReadInt(38693));

        /// <summary>
        /// Maps the exact runtime type of a parsed event to its handler. DispatchEvent looks up
        /// ev.GetType(), so a subclass of a listed type is not matched through its base type and
        /// ends in DispatchEvent's unknown-type error.
        /// </summary>
        private Dictionary<Type, Action<PCPEvent>> eventHandlers;

        /// <summary>
        /// Set by OnForceShutdown when a PhoneErrorEvent arrives before authentication, which is
        /// how a refused login is told apart from a lost connection.
        /// </summary>
        public bool IsPhoneAlreadyInUse { get; private set; }

        /// <summary>
        /// IP address of the host.
        /// </summary>
        private IPEndPoint IPEndPt { get; set; }

        /// <summary>
        /// Socket to the PCP server.
        /// </summary>
        private Socket Socket { get; set; }

        /// <summary>
        /// SocketStream object
        /// </summary>
        private PushBackStreamWrapper Stream { get; set; }

        /// <summary>
        /// Becomes set after the first successful welcome, once StartProcessingEvents has released
        /// the wait. Later welcomes then go to PhoneUpdate instead of rebuilding Parameters and
        /// Configuration.
        /// </summary>
        private bool phoneInitialized { get; set; }

        /// <summary>
        /// Protocol bytes from the constructor, attached to every AuthChallengeEvent as Proto
        /// before the authentication response is built from it.
        /// </summary>
        private byte[] AdminProto { get; set; }

        /// <summary>
        /// Rebuilt from the authentication command each time ProcessAuthChallenge answers a
        /// challenge, so it reflects the latest challenge.
        /// </summary>
        public ACDLoginCommand ACDLoginCmd { get; private set; }

        /// <summary>
        /// UTC time of the oldest ping not yet answered. PingTimerTimeout sets it only when it is
        /// empty, so a later ping does not overwrite it. OnDataReceived clears it when a matching
        /// reply arrives, and StopTimers also clears it.
        /// </summary>
        private DateTime? KeepAliveSent { get; set; }

        /// <summary>
        /// Its callback, KeepAliveTimeout, marks the connection lost. Disconnect(true) sets it to
        /// null, so later calls made through ?. do nothing.
        /// </summary>
        private ThreadingTimerWrapper KeepAliveTimer { get; set; }

        /// <summary>
        /// Taken from ServerLoginInfo.UseSoftphone. It selects the ping, keep-alive and
        /// connect-wait values, enables the reboot countdown, and adds a softphone process check
        /// when an IOException occurs.
        /// </summary>
        public bool IsSoftphoneHandset { get; }

        private int PingTimeMS { get; set; }

        private ThreadingTimerWrapper PingTimer { get; set; }

        private int KeepAliveTimeMS { get; set; }

        private bool ConnectionChecking { get; set; }

        private bool ConnectionOK { get; set; }

        /// <summary>
        /// The read loops in OnSocketDataRead test this before every read, so clearing it from
        /// another thread, as KeepAliveTimeout does, stops the payload and trailer loops between
        /// reads.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// Suppresses the disconnected notification in RecvThreadWorker and makes RequestShutdown
        /// ignore further requests.
        /// </summary>
        private bool ShutdownInProgress { get; set; }

        /// <summary>
        /// Set by OnForceShutdown after authentication so that RequestShutdown goes ahead even when
        /// ConnectionChecking is off or a shutdown is already running.
        /// </summary>
        private bool ForceShutdown { get; set; }

        /// <summary>
        /// ConnectToServer aborts and replaces this thread, and WaitForRecvThreadDone reads it from
        /// other threads. The stored thread runs StartReceiveThread, which hands RecvThread to
        /// ThreadPoolWrapper.DoAction.
        /// </summary>
        private volatile Thread receiveThread;

        /// <summary>
        /// Held around each ToBytes and Write in Send, so pings from the timer thread and commands
        /// from the event thread or callers never interleave their bytes on the stream.
        /// </summary>
        private volatile object sendLock = new object();

        /// <summary>
        /// Guards the flush and close of Stream and Socket in AbortAllThreads, so two threads
        /// tearing down at once do not close the same objects twice.
        /// </summary>
        private volatile object socketLock = new object();

        /// <summary>
        /// Guards timer changes and KeepAliveSent. The timer callbacks run on timer threads, while
        /// OnDataReceived runs on the reading thread.
        /// </summary>
        private volatile object timerLock = new object();

        /// <summary>
        /// Makes RequestShutdown's check of ShutdownInProgress and ConnectionChecking, and the
        /// shutdown that follows, happen as one step.
        /// </summary>
        private object shutdownLock = new object();

        private object stateLock = new object();

        private object authLock = new object();

        /// <summary>
        /// Auto-reset; set after each dispatched packet, after socket errors with signal true, when
        /// the keep-alive deadline passes, and during Disconnect(true).
        /// </summary>
        private volatile AutoResetEvent dataReceivedEvent;

        /// <summary>
        /// Manual-reset, so once set every waiter passes until ResetAndAbortThreads resets it. It
        /// is set when an attempt reaches an outcome: authentication success or failure, phone in
        /// use, or socket failure.
        /// </summary>
        private volatile ManualResetEvent connectedEvent;

        /// <summary>
        /// Auto-reset. The first successful welcome waits on it, so a StartProcessingEvents call
        /// made before the welcome stays pending until that wait consumes it.
        /// </summary>
        private volatile AutoResetEvent startProcessingEvent;

        /// <summary>
        /// Flag to indicate whether this phone is already authenticated.
        /// </summary>
        private bool Authenticated { get; set; }

        private AuthState authState { get; set; }

        /// <summary>
        /// Its User is compared with the welcome's LoginSipUserId; a mismatch makes the welcome a
        /// failure.
        /// </summary>
        private ServerLoginInfo serverLoginInfo;

        /// <summary>
        /// Almost every handler queues its work here with ExecAsync, which keeps the socket read
        /// path from running subscriber code. OnTimeSync and OnRebootCountdown are the exceptions
        /// that act directly.
        /// </summary>
        private SerializedExecutionThread eventThread;

        /// <summary>
        /// Its CancellationPending is checked before every connect attempt in
        /// ConnectToServerWithRetry.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        private bool FullAuthentication { get; set; }

        /// <summary>
        /// Used as the reported result when a welcome matches the user but an already initialised
        /// phone's PhoneUpdate handlers return false.
        /// </summary>
        public AuthReason WelcomeFailureCode { get; set; }

        /// <summary>
        /// Blocks with no timeout until connectedEvent is set, then yields null if Parameters was
        /// never built, as after a failed connection.
        /// </summary>
        public bool? IsVortexCompatible
        {
            get
            {
                connectedEvent.WaitOne();
                return Parameters?.IsVortexCompatible;
            }
        }

        public IPAddress IPAddress => IPEndPt?.Address;

        /// <summary>
        /// Falls back to a ConstantTable port when no endpoint has been set yet.
        /// </summary>
        public int Port => IPEndPt?.Port ?? ConstantTable.ReadInt(37993);

        /// <summary>
        /// Built from the first valid welcome; when the welcome carries PFK text, a
        /// PfkConfiguration wraps the legacy configuration.
        /// </summary>
        public PfkAndAppearanceConfiguration Configuration { get; private set; }

        public PhoneParameters Parameters { get; private set; }

        /// <summary>
        /// When set, Send returns at once, Socket_IsConnected returns a ConstantTable flag, and
        /// OnSocketDataRead stops after reading the header.
        /// </summary>
        public bool SimulateDisconnect { private get; set; }

        public bool SpoofPort { get; set; }

        /// <summary>
        /// One mark shared by all reads. TimeResponse with start true moves it, and later calls
        /// measure their elapsed time from it.
        /// </summary>
        private DateTime lastTimingMark = DateTime.Now;

        /// <summary>
        /// Bounded log of formatted timing entries, trimmed to timingLogCapacity by TimeResponse
        /// and emptied into the trace by DumpTimingLog when the keep-alive deadline passes.
        /// </summary>
        private ConcurrentQueue<string> timingLog = new ConcurrentQueue<string>();

        private int timingLogCapacity = ConstantTable.ReadInt(38613);

        private ThreadingTimerWrapper rebootTimer;

        /// <summary>
        /// Seconds left before a reboot. OnRebootCountdown sets it and RebootTimerTick counts it
        /// down.
        /// </summary>
        private int rebootSecondsRemaining;

        /// <summary>
        /// ConnectToServer clears it at the start of an attempt and sets it after a failed attempt,
        /// so a retry loop still running on the receive side stops at its next check.
        /// </summary>
        private bool connectCancelled;
        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PCPConnectionImpl(byte[] protocol, ServerLoginInfo loginInfo, BackgroundWorker bw)
        {
            // Builds the dispatch table first, so it exists before any connection can deliver
            // events.
            InitializeEventHandlers();
            IsSoftphoneHandset = loginInfo.UseSoftphone;
            int pingTimeMs;
            // Softphone and desk handsets read different ConstantTable entries for the ping
            // period; the keep-alive period on the next lines follows the same split.
            if (IsSoftphoneHandset) {
                pingTimeMs = ConstantTable.ReadInt(38617);
            } else {
                pingTimeMs = ConstantTable.ReadInt(38621);
            }
            PingTimeMS = pingTimeMs;
            KeepAliveTimeMS = !IsSoftphoneHandset ? ConstantTable.ReadInt(38629) : ConstantTable.ReadInt(38625);
            eventThread = new SerializedExecutionThread(Strings.ReadString(122606));
            // the thread stays once started, so that an event read is handled at once, not after a busy pool's wait for a thread
            eventThread.IdleTimeToWaitUntilThreadExpires = Timeout.Infinite;
            AdminProto = protocol;
            // Both timers start with due times and periods from ConstantTable. Their callbacks run
            // on timer threads, which is why their state is guarded by timerLock.
            PingTimer = new ThreadingTimerWrapper(new TimerCallback(PingTimerTimeout), null, ConstantTable.ReadInt(38633), ConstantTable.ReadInt(38637), Strings.ReadString(122631));
            KeepAliveTimer = new ThreadingTimerWrapper(new TimerCallback(KeepAliveTimeout), null, ConstantTable.ReadInt(38641), ConstantTable.ReadInt(38645), Strings.ReadString(122666));
            ConnectionChecking = ConstantTable.ReadInt(38649) != 0;
            // The initial connection, shutdown and authentication flags and the three wait
            // handles' initial states all come from ConstantTable.
            IsConnected = ConstantTable.ReadInt(38653) != 0;
            ShutdownInProgress = ConstantTable.ReadInt(38657) != 0;
            dataReceivedEvent = new AutoResetEvent(ConstantTable.ReadInt(38661) != 0);
            connectedEvent = new ManualResetEvent(ConstantTable.ReadInt(38665) != 0);
            startProcessingEvent = new AutoResetEvent(ConstantTable.ReadInt(38669) != 0);
            Authenticated = ConstantTable.ReadInt(38673) != 0;
            authState = (AuthState)ConstantTable.ReadInt(38677);
            serverLoginInfo = loginInfo;
            backgroundWorker = bw;
            // The reboot timer starts with ConstantTable timing; OnRebootCountdown later re-times
            // it.
            rebootTimer = new ThreadingTimerWrapper(new TimerCallback(RebootTimerTick), null, ConstantTable.ReadInt(38681), ConstantTable.ReadInt(38685), Strings.ReadString(122711));
        }

        #endregion

        #region Client API

        /// <summary>
        /// Attempts to connect directly to the target address.
        /// </summary>
        public bool ConnectDirectly(IPAddress ipAddress, int port, bool fullAuth)
        {
            Trace.Instance.TraceVerbose($@"ConnectDirectly() address = '{ipAddress}', port = {port}");

            // Resets Authenticated and authState so that ProcessAuthChallenge and ProcessWelcome
            // start a new exchange; Reconnect does not do this.
            FullAuthentication = fullAuth;
            Authenticated = ConstantTable.ReadInt(37997) != 0;
            authState = (AuthState)ConstantTable.ReadInt(38001);
            // The endpoint is kept for the retry loop and for Reconnect.
            IPEndPt = new IPEndPoint(ipAddress, port);

            // Blocks until connectedEvent is set or the connect wait runs out, and returns
            // IsConnected.
            return ConnectToServer();
        }

        public bool ConnectThroughSpoofPort(IPAddress ipAddress, int port, bool fullAuth)
        {
            // Only sets SpoofPort from a ConstantTable flag; the given port is passed to
            // ConnectDirectly unchanged.
            SpoofPort = ConstantTable.ReadInt(38005) != 0;
            return ConnectDirectly(ipAddress, port, fullAuth);
        }

        public void Disconnect(bool shutdown)
        {
            var trace = Trace.Instance;

            // With shutdown true, both timers are stopped and then dropped under timerLock. With
            // false they keep their objects and only the connection is torn down.
            if (shutdown)
            {
                lock (timerLock)
                {
                    if (PingTimer != null)
                    {
                        Trace.Instance.TraceExtremelyVerbose("Stopping phone monitor timer");
                        PingTimer.Change(ConstantTable.ReadInt(38013), ConstantTable.ReadInt(38017));
                        if (shutdown)
                        {
                            PingTimer = null;
                        }
                    }

                    if (KeepAliveTimer != null)
                    {
                        trace.TraceVerbose("Stopping keep alive timer");
                        ConnectionChecking = ConstantTable.ReadInt(38021) != 0;
                        Trace.Instance.TraceExtremelyVerbose(Strings.ReadString(119123));
                        KeepAliveTimer?.Change(ConstantTable.ReadInt(38025), ConstantTable.ReadInt(38029));
                        if (shutdown)
                        {
                            KeepAliveTimer = null;
                        }
                    }
                }
            }

            trace.TraceVerbose("Stopping threads");

            // Set before the socket is closed, so that when the closed socket ends the read loop,
            // RecvThreadWorker sees the shutdown and skips the disconnected notification.
            ShutdownInProgress = shutdown;
            ResetAndAbortThreads();

            if (shutdown)
            {
                // Wakes any waiter on dataReceivedEvent before waiting, with ConstantTable
                // timeouts, for the receive thread and then for the event thread to finish and be
                // disposed.
                dataReceivedEvent?.Set();
                WaitForRecvThreadDone(ConstantTable.ReadInt(38033));
                eventThread.WaitAndDispose(ConstantTable.ReadInt(38037));
            }
        }

        /// <summary>
        /// Joins the receive thread for up to timeoutMs and aborts it if it is still running. The
        /// catch only sees an abort aimed at the calling thread, and ResetAbort lets that caller
        /// carry on.
        /// </summary>
        private void WaitForRecvThreadDone(int timeoutMs)
        {
            try
            {
                var thread = receiveThread;
                if (thread != null && !thread.Join(timeoutMs))
                {
                    thread.Abort();
                }
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
        }

        /// <summary>
        /// Sets the ping time
        /// </summary>
        public void SetPingTime(int timeInSeconds)
        {
            // Converts seconds to the timer's unit with a ConstantTable multiplier. timerLock is
            // re-entrant, so the nested lock in SetPingInterval does not block.
            lock (timerLock)
            {
                SetPingInterval(timeInSeconds * ConstantTable.ReadInt(38045));
            }
        }

        /// <summary>
        /// Releases the first successful welcome's wait in OnAuthResponse, which holds back the
        /// connected notification and ping start.
        /// </summary>
        public void StartProcessingEvents()
        {
            startProcessingEvent.Set();
        }

        /// <summary>
        /// Reuses the endpoint, authState and Authenticated left by the last ConnectDirectly,
        /// because only ConnectDirectly resets them.
        /// </summary>
        public bool Reconnect()
        {
            Trace.Instance.TraceStart(Strings.ReadString(119215));
            return ConnectToServer();
        }

        /// <summary>
        /// Only sets ConnectionChecking and reports IsConnected; the timer itself is armed by
        /// RestartKeepAliveTimer.
        /// </summary>
        public bool StartConnectionChecking()
        {
            Trace.Instance.TraceVerbose(Format("Starting Keep Alive Timer - IsConnected = {0}", IsConnected));
            ConnectionChecking = ConstantTable.ReadInt(38049) != 0;
            return IsConnected;
        }

        /// <summary>
        /// Stop the ConnectionChecking timer.
        /// </summary>
        public void StopConnectionChecking()
        {
            // Unlike Disconnect(true), this pauses both timers through StopTimers but keeps them,
            // so they can be re-armed later.
            ConnectionChecking = ConstantTable.ReadInt(38053) != 0;
            StopTimers();
        }

        #endregion

        #region Threads

        /// <summary>
        /// ForwardEvent entries go straight to PhoneUpdate after authentication. IgnoreEvent
        /// entries are dropped quietly. Any parsed type missing here reaches DispatchEvent's
        /// unknown-type branch, which traces an error.
        /// </summary>
        private void InitializeEventHandlers()
        {
            eventHandlers = new Dictionary<Type, Action<PCPEvent>>
            {
                { typeof(AuthChallengeEvent), OnAuthChallenge },
                { typeof(WelcomeEvent), OnAuthResponse },
                { typeof(PhoneParametersEvent), OnParametersUpdate },
                { typeof(AudioDeviceStateEvent), OnPhoneUpdate },
                { typeof(PhoneErrorEvent), OnForceShutdown },
                { typeof(NewInCallEvent), ForwardEvent },
                { typeof(NewOutCallEvent), ForwardEvent },
                { typeof(CallEndedEvent), ForwardEvent },
                { typeof(CallErrorEvent), ForwardEvent },
                { typeof(CallerIDEvent), ForwardEvent },
                { typeof(CallStatusEvent), ForwardEvent },
                { typeof(CallHistoryEvent), ForwardEvent },
                { typeof(NewInCallEvent2), ForwardEvent },
                { typeof(MessageUpdateEvent), ForwardEvent },
                { typeof(TimeSyncEvent), OnTimeSync },
                { typeof(PhoneStateEvent), ForwardEvent },
                { typeof(ConferenceUpdateEvent), ForwardEvent },
                { typeof(ConferenceCreatedEvent), ForwardEvent },
                { typeof(ConferenceEvent), ForwardEvent },
                { typeof(ConferenceSetupEvent), ForwardEvent },
                { typeof(CategoryDataResponseEvent), ForwardEvent },
                { typeof(CategoryDataChangedEvent), ForwardEvent },
                { typeof(ACDBusyStateEvent), OnAcdUpdate },
                { typeof(ACDLoginEvent), OnAcdUpdate },
                { typeof(UserUpdateEvent), OnUserUpdate },
                { typeof(BluetoothStateEvent), OnBluetoothUpdate },
                { typeof(PcpRawDataEvent), OnBlfData },
                { typeof(PhoneModeEvent), IgnoreEvent },
                { typeof(PcpSecondsEvent), OnRebootCountdown },
                { typeof(PcpValidityEventNine), IgnoreEvent },
                { typeof(PcpValidityEventEight), IgnoreEvent },
                { typeof(PhoneStateEvent2), IgnoreEvent },
                { typeof(PcpValidityEventEleven), OnReconfigure },
                { typeof(EmergencyAlertEvent), OnEmergencyAlert },
                { typeof(ReminderEvent), OnReminder },
                { typeof(QueueAgentLoginChangedEvent), OnAgentLogin },
                { typeof(BlfPfUpdate), OnBlfUpdate },
                { typeof(QueueAlarmUpdate), OnAlarmUpdate },
                { typeof(PcpValidityEventTen), IgnoreEvent },
                { typeof(PcpValidityEventSeven), IgnoreEvent },
                { typeof(PcpValidityEventSix), IgnoreEvent },
                { typeof(PcpValidityEventFive), IgnoreEvent },
                { typeof(PhoneFunctionStateUpdateEvent), IgnoreEvent },
                { typeof(PcpValidityEventFour), IgnoreEvent },
                { typeof(PcpValidityEventThree), IgnoreEvent },
                { typeof(PcpValidityEventTwo), IgnoreEvent },
                { typeof(PcpValidityEventOne), IgnoreEvent },
            };
        }

        /// <summary>
        /// Try to connect to the server and setup the initial connection.
        /// </summary>
        private bool ConnectToServer()
        {
            Trace.Instance.TraceInformation("Trying to connect to server ", new object[ConstantTable.ReadInt(38057)]);
            // Clears a cancellation left by an earlier failed attempt so this attempt's retry loop
            // does not stop at once.
            connectCancelled = false;
            try
            {
                // Aborts any previous receive thread before starting a new one, so only one is
                // referenced at a time.
                if (receiveThread != null)
                {
                    receiveThread.Abort();
                    receiveThread = null;
                }

                receiveThread = new Thread(new ThreadStart(StartReceiveThread));
                receiveThread.Start();

                // Softphone and desk handsets wait different ConstantTable times for the outcome.
                var timeoutMS = IsSoftphoneHandset ? ConstantTable.ReadInt(38065) : ConstantTable.ReadInt(38061);
                // Whether the wait was signalled is not used; the result comes from IsConnected.
                // IsConnected becomes true once the stream exists, so a timeout after the socket
                // opened but before the welcome still returns true.
                var signalled = connectedEvent.WaitOne(timeoutMS);
            }
            catch (Exception ex)
            {
                Trace.Instance.TraceError("ConnectToServer error: " + ex.Message);
            }

            Trace.Instance.TraceInformation($@"Connected to server {IsConnected}", new object[ConstantTable.ReadInt(38069)]);

            if (!IsConnected)
            {
                Trace.Instance.TraceInformation("ConnectToServer aborting", new object[ConstantTable.ReadInt(38073)]);
                // Stops a retry loop that may still be running after the wait gave up.
                connectCancelled = ConstantTable.ReadInt(38077) != 0;
            }

            return IsConnected;
        }

        /// <summary>
        /// Establish the server connection.
        /// </summary>
        private void RecvThread()
        {
            try
            {
                RecvThreadWorker();
            }
            catch (ThreadAbortException)
            {
                Trace.Instance.TraceVerbose("RecvThread aborting");
            }
        }

        private void RecvThreadWorker()
        {
            Trace.Instance.TraceVerbose(Format("101 RecvThreadWorker Thread id {{{0}}} entering ", Thread.CurrentThread.ManagedThreadId));

            // A new socket is made for every attempt. Its address family, type, protocol, one
            // socket option and NoDelay all come from ConstantTable.
            Socket = new Socket((AddressFamily)ConstantTable.ReadInt(38081), (SocketType)ConstantTable.ReadInt(38085), (ProtocolType)ConstantTable.ReadInt(38089));

            Socket.SetSocketOption((SocketOptionLevel)ConstantTable.ReadInt(38093), (SocketOptionName)ConstantTable.ReadInt(38097), ConstantTable.ReadInt(38101) != 0);
            Socket.NoDelay = ConstantTable.ReadInt(38105) != 0;

            // Returns only when the connection attempt failed or the read loop has ended, so
            // everything after it runs at the end of the connection's life.
            InitializeSocketConnection();

            // A deliberate shutdown does not produce a disconnected notification; every other
            // ending queues one.
            if (!ShutdownInProgress)
            {
                QueueDisconnectedNotification();
            }

            Trace.Instance.TraceVerbose(Format("199 RecvThreadWorker Thread id {{{0}}} existing ", Thread.CurrentThread.ManagedThreadId));
        }

        /// <summary>
        /// An abort returns without setting connectedEvent. Other errors are traced, and the socket
        /// state then decides the outcome.
        /// </summary>
        private void InitializeSocketConnection()
        {
            try
            {
                ConnectAndSetupSocket();
            }
            catch (Exception e)
            {
                if (e is ThreadAbortException)
                {
                    return;
                }

                Trace.Instance.TraceWarning(e);
            }

            // This also runs after a normal end of the read loop, because ResetAndAbortThreads has
            // set Socket to null by then. It wakes any ConnectToServer still waiting.
            if ((Socket == null) || !Socket.Connected || !Socket_IsConnected)
            {
                IsConnected = ConstantTable.ReadInt(38109) != 0;
                connectedEvent.Set();
            }
        }

        private void ConnectAndSetupSocket()
        {
            try
            {
                // Retry failures are traced but not rethrown; the socket check below decides
                // whether to go on.
                ConnectToServerWithRetry();
            }
            catch (Exception ex)
            {
                Trace.Instance.TraceWarning(ex);
            }

            // Socket.Connected reflects only the last operation, so the Socket_IsConnected probe
            // is also consulted before the session is treated as up.
            if ((Socket.Connected == false) || (Socket_IsConnected == false))
            {
                IsConnected = ConstantTable.ReadInt(38113) != 0;
                connectedEvent.Set();
                return;
            }

            // Connection checking and the keep-alive deadline are armed before the first read, so
            // a server that accepts the socket but never speaks still times out.
            StartConnectionChecking();

            RestartKeepAliveTimer();

            // The read timeout comes from ConstantTable. The push-back wrapper lets bytes read
            // ahead be returned to the stream when resynchronising.
            var networkStream = new NetworkStream(Socket) { ReadTimeout = ConstantTable.ReadInt(38117) };
            Stream = new PushBackStreamWrapper(networkStream);

            // Data is the buffer that ReadPacketHeader copies and parses as a PacketHeader; its
            // size comes from ConstantTable.
            var obj = new StreamObject(Stream) { Data = new byte[ConstantTable.ReadInt(38121)] };

            IsConnected = (Stream != null);
            // Blocks for as long as the session reads packets; the teardown after it runs when
            // reading ends.
            PerformInitialSocketRead(obj);
            ResetAndAbortThreads();
        }

        /// <summary>
        /// Tries Socket.Connect up to a ConstantTable count, checking cancellation before each try.
        /// It rethrows aborts at once and sleeps between failed tries but not after the last. When
        /// every try fails it throws the last exception, which ConnectAndSetupSocket traces.
        /// </summary>
        private void ConnectToServerWithRetry()
        {
            var maxTries = ConstantTable.ReadInt(38125);

            Trace.Instance.TraceInformation(Format("ConnectToServerWithRetry, maximum number of tries {0}", maxTries), new object[ConstantTable.ReadInt(38129)]);

            Exception exception = null;

            for (var x = ConstantTable.ReadInt(38133); x < maxTries; x += ConstantTable.ReadInt(38157))
            {
                if (connectCancelled || backgroundWorker.CancellationPending)
                {
                    Trace.Instance.TraceInformation("ConnectToServerWithRetry Connection cancelled", new object[ConstantTable.ReadInt(38137)]);
                    return;
                }

                try
                {
                    Trace.Instance.TraceInformation($@"ConnectToServerWithRetry connecting to {IPEndPt}", new object[ConstantTable.ReadInt(38141)]);

                    Socket.Connect(IPEndPt);

                    return;
                }
                catch (Exception e)
                {
                    exception = e;

                    if (e is ThreadAbortException)
                    {
                        throw e;
                    }

                    // The sleep is skipped after the final attempt so the give-up trace follows
                    // without delay.
                    if (x < (maxTries - ConstantTable.ReadInt(38145)))
                    {
                        Trace.Instance.TraceInformation(Format("ConnectToServerWithRetry try # {{{0}}} of {{{1}}} wait again. {2}", x, maxTries, e.Message), new object[ConstantTable.ReadInt(38149)]);
                        Thread.Sleep(ConstantTable.ReadInt(38153));
                    }
                }
            }

            Trace.Instance.TraceInformation("ConnectToServerWithRetry giving up on tries " + exception.Message, new object[ConstantTable.ReadInt(38161)]);

            throw exception;
        }

        /// <summary>
        /// Non-abort errors go to HandleSocketError with a signal flag read from ConstantTable.
        /// </summary>
        private void PerformInitialSocketRead(StreamObject streamObject)
        {
            try
            {
                PerformInitialSocketReadWorker(streamObject);
            }
            catch (Exception e)
            {
                if (e is ThreadAbortException)
                {
                    return;
                }

                HandleSocketError(e, ConstantTable.ReadInt(38165) != 0);
            }
        }

        /// <summary>
        /// Pauses both timers with Change instead of disposing them. It clears KeepAliveSent so the
        /// next ping starts a fresh round-trip measurement.
        /// </summary>
        private void StopTimers()
        {
            lock (timerLock)
            {
                Trace.Instance.TraceExtremelyVerbose(Strings.ReadString(119123));
                KeepAliveTimer?.Change(ConstantTable.ReadInt(38181), ConstantTable.ReadInt(38185));

                if (PingTimer != null)
                {
                    Trace.Instance.TraceExtremelyVerbose("Stopping phone monitor timer");
                    PingTimer.Change(ConstantTable.ReadInt(38189), ConstantTable.ReadInt(38193));
                    KeepAliveSent = null;
                }
            }
        }

        private void QueueConnectedNotification()
        {
            // Queued on the thread pool, so ConnectionNotifyHandler subscribers run on neither the
            // receive thread nor the event thread.
            ThreadPoolWrapper.QueueUserWorkItem(new WaitCallback(NotifyConnected), Strings.ReadString(120085));
        }

        private void QueueDisconnectedNotification()
        {
            ThreadPoolWrapper.QueueUserWorkItem(new WaitCallback(NotifyDisconnected), Strings.ReadString(120085));
        }

        /// <summary>
        /// Resets connectedEvent first so the next ConnectToServer waits for a fresh outcome, then
        /// closes stream and socket and clears Authenticated.
        /// </summary>
        private void ResetAndAbortThreads()
        {
            Trace.Instance.TraceVerbose("Resetting connection flags");

            connectedEvent.Reset();

            AbortAllThreads();

            Authenticated = ConstantTable.ReadInt(38197) != 0;
        }

        /// <summary>
        /// Closing the stream and socket under socketLock makes blocking reads on other threads
        /// fail. HandleSocketError ignores the ObjectDisposedException these produce.
        /// </summary>
        private void AbortAllThreads()
        {
            lock (socketLock)
            {
                var connected = ConstantTable.ReadInt(38205) != 0;
                IsConnected = connected;
                ConnectionOK = connected;

                if (Stream != null)
                {
                    Stream.Flush();
                    Stream.Close();
                    Stream = null;
                }

                if (Socket != null)
                {
                    Socket.Close();
                    Socket = null;
                }
            }
        }

        /// <summary>
        /// Probes the socket by sending a buffer in non-blocking mode. No exception counts as
        /// connected. A SocketException counts as connected only when its native error code equals
        /// a ConstantTable value, and any other error counts as disconnected. The original Blocking
        /// setting is restored in finally, whatever happens.
        /// </summary>
        private bool Socket_IsConnected
        {
            get
            {
                if (SimulateDisconnect)
                    return ConstantTable.ReadInt(38209) != 0;

                bool status = ConstantTable.ReadInt(38213) != 0;

                if (Socket != null)
                {
                    bool blocking = Socket.Blocking;
                    try
                    {
                        byte[] tmp = new byte[ConstantTable.ReadInt(38217)];

                        Socket.Blocking = ConstantTable.ReadInt(38221) != 0;
                        Socket.Send(tmp, ConstantTable.ReadInt(38225), (SocketFlags)ConstantTable.ReadInt(38229));

                        status = ConstantTable.ReadInt(38233) != 0;
                    }
                    catch (SocketException ex)
                    {
                        status = ex.NativeErrorCode.Equals(ConstantTable.ReadInt(38237));
                    }
                    finally
                    {
                        Socket.Blocking = blocking;
                    }
                }

                Trace.Instance.TraceVerbose(Format("Socket_IsConnected {0}", status));

                return status;
            }
        }

        /// <summary>
        /// Has the AsyncCallback shape used with BeginRead. EndRead fills the header buffer, then
        /// the rest of the packet is read synchronously on the same thread: header, payload of
        /// DataLen bytes, trailer, parse and dispatch.
        /// </summary>
        private void OnSocketDataRead(IAsyncResult asyncResult)
        {
            string commandText = "";
            TimeResponse(Strings.ReadString(120212), commandText, ConstantTable.ReadInt(38241) != 0);
            try
            {
                var state = (StreamObject)asyncResult.AsyncState;
                var stream = state.Stream;
                var trace = Trace.Instance;

                // A zero-byte EndRead means the peer closed the stream, and nothing further is
                // read.
                if (stream.EndRead(asyncResult) == 0)
                {
                    if (!IsConnected)
                    {
                        trace.TraceVerbose("SocketDataRead() Connection closed.");
                    }
                }
                else
                {
                    // ReadPacketHeader rescans the stream until it finds a valid header, so junk
                    // bytes are skipped here rather than parsed.
                    var header = ReadPacketHeader(state, stream);

                    if (!header.IsValid)
                    {
                        AbortAllThreads();
                        HandleSocketError(new Exception(Strings.ReadString(120223)), ConstantTable.ReadInt(38245) != 0);
                        return;
                    }

                    Trace.Instance.TraceExtremelyVerbose("SocketDataRead() Received header");

                    if (SimulateDisconnect)
                        return;

                    // DataLen is widened to long so that a negative length or one beyond
                    // int.MaxValue is rejected before the int cast.
                    var dataLen = (long)header.DataLen;

                    if ((dataLen < 0) || (dataLen > int.MaxValue))
                    {
                        AbortAllThreads();
                        HandleSocketError(new Exception(Strings.ReadString(120223)), ConstantTable.ReadInt(38245) != 0);
                        return;
                    }

                    var trailer = new byte[ConstantTable.ReadInt(38249)];
                    var expected = (int)dataLen;
                    // The buffer starts at most 4096 bytes and doubles when full, capped at the
                    // declared length; for 10000 bytes it grows 4096, 8192, 10000. A false huge
                    // length therefore costs memory only as bytes actually arrive.
                    var data = new byte[Math.Min(expected, 4096)];
                    var total = ConstantTable.ReadInt(38253);
                    var read = ConstantTable.ReadInt(38257);

                    while ((total < expected) && IsConnected)
                    {
                        if (total == data.Length)
                        {
                            Array.Resize(ref data, (int)Math.Min((long)expected, (long)data.Length * 2));
                        }

                        read = stream.Read(data, total, (data.Length - total));
                        // A zero read means end of stream; leaving read at zero skips the trailer
                        // and dispatch below.
                        if (read == 0)
                        {
                            break;
                        }
                        total += read;
                    }

                    trace.TraceExtremelyVerbose($@"SocketDataRead() Received data of pkt.DataLen [{total}]");

                    if (IsConnected && (read != 0))
                    {
                        expected = ConstantTable.ReadInt(38261);
                        total = ConstantTable.ReadInt(38265);
                        read = ConstantTable.ReadInt(38269);

                        // Reads the trailer until its ConstantTable length is reached; end of
                        // stream here throws and is handled in the catch. VerifyTrailer only
                        // traces a mismatch, so parsing goes on regardless.
                        while ((total < expected) && IsConnected)
                        {
                            read = stream.Read(trailer, total, (expected - total));
                            if (read == 0)
                            {
                                throw new EndOfStreamException();
                            }

                            total += read;
                            VerifyTrailer(trailer, data);
                        }

                        trace.TraceExtremelyVerbose($@"SocketDataRead() Received {total} byte(s) of data");

                        if (IsConnected)
                        {
                            TimeResponse(Strings.ReadString(120395), commandText, ConstantTable.ReadInt(38273) != 0);
                            // Counted as liveness before parsing, so even a packet that fails to
                            // parse re-arms the keep-alive timer.
                            OnDataReceived(data);

                            var commandRead = PcpCmdFactory.Parse(data);

                            if ((commandRead != null) && commandRead.Valid)
                            {
                                commandText = commandRead.ToString();

                                TimeResponse(Strings.ReadString(120434), commandText, ConstantTable.ReadInt(38277) != 0);

                                DispatchEvent(commandRead);
                            }
                            else
                            {
                                trace.TraceWarning("SocketDataRead() PCP command is invalid; pushing packets back to start of stream");

                                // Pushing the trailer first and the payload second keeps their
                                // original order at the front of the stream, so the next header
                                // scan re-examines these bytes.
                                stream.PushBack(trailer, ConstantTable.ReadInt(38281), trailer.Length);
                                stream.PushBack(data, ConstantTable.ReadInt(38285), data.Length);
                            }

                            dataReceivedEvent.Set();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in the read, including EndOfStreamException from the trailer, goes
                // through HandleSocketError.
                HandleSocketError(ex, ConstantTable.ReadInt(38289) != 0);
            }

            TimeResponse(Strings.ReadString(120607), commandText, ConstantTable.ReadInt(38293) != 0);
        }

        /// <summary>
        /// With start true it moves lastTimingMark and logs the ConstantTable initial elapsed
        /// value; otherwise it logs the milliseconds since the last start. Entries above a
        /// ConstantTable threshold are also traced as warnings.
        /// </summary>
        private void TimeResponse(string stage, string command, bool start)
        {
            var elapsedMs = ConstantTable.ReadInt(38297);
            var now = DateTime.Now;
            string commandText;

            TimeSpan elapsed;

            if (start) {
                lastTimingMark = now;
            } else {
                elapsed = now.Subtract(lastTimingMark);
                elapsedMs = (int)elapsed.TotalMilliseconds;
            }

            commandText = !IsNullOrEmpty(command) ? Strings.ReadString(103746) + command : "";

            var args = new object[ConstantTable.ReadInt(38301)];
            args[ConstantTable.ReadInt(38305)] = now.ToLocalTime().ToString(Strings.ReadString(120663));
            args[ConstantTable.ReadInt(38309)] = stage;
            args[ConstantTable.ReadInt(38313)] = elapsedMs;
            args[ConstantTable.ReadInt(38317)] = commandText;
            var entry = Format(Strings.ReadString(120624), args);

            if (elapsedMs > ConstantTable.ReadInt(38321)) {
                Trace.Instance.TraceWarning(Strings.ReadString(120666) + entry + Strings.ReadString(65397));
            }

            // Keeps the log at most timingLogCapacity long. With a capacity of 3 and 3 entries,
            // one is dequeued before the new one goes in, leaving 3.
            while (timingLog.Count >= timingLogCapacity) {
                timingLog.TryDequeue(out string removed);
            }

            timingLog.Enqueue(entry);
        }

        /// <summary>
        /// Empties the log while tracing it, so a later dump shows only entries added after this
        /// one.
        /// </summary>
        private void DumpTimingLog()
        {
            Trace.Instance.TraceVerbose(Format(Strings.ReadString(120733), timingLog.Count));

            while (!timingLog.IsEmpty) {
                if (!timingLog.TryDequeue(out string entry)) {
                    break;
                }
                Trace.Instance.TraceVerbose(Strings.ReadString(120869) + entry);
            }
        }

        /// <summary>
        /// Compares the trailer with PCPCommand.MagicCookieTrailer. On a mismatch it throws and
        /// catches its own exception, which fills in the stack trace before the exception is traced
        /// and passed to AppCenterWrapper. Nothing propagates to the caller.
        /// </summary>
        private static void VerifyTrailer(byte[] trailer, byte[] data)
        {
            if (trailer.SequenceEqual(PCPCommand.MagicCookieTrailer)) {
                return;
            }
            try {
                throw new InvalidDataException(Strings.ReadString(120882) + BitConverter.ToString(trailer));
            } catch (InvalidDataException ex) {
                Trace.Instance.TraceVerbose(Strings.ReadString(120941) + BitConverter.ToString(data));
                Trace.Instance.TraceError(ex);
                AppCenterWrapper.TrackHandledException(ex, Strings.ReadString(96300), null);
            }
        }

        /// <summary>
        /// Parses a copy of the header buffer. While the header is invalid, it marks some bytes as
        /// skipped and pushes part of the buffer back, then reads one byte at a time until
        /// PacketHeader.IsHeaderStart matches, recording every rejected byte. It then reads the
        /// rest of the header and parses again. End of stream at any point throws
        /// EndOfStreamException.
        /// </summary>
        private static PacketHeader ReadPacketHeader(StreamObject streamObject, PushBackStreamWrapper stream)
        {
            var buf = streamObject.Data.ToArray();
            var result = new PacketHeader(buf);
            var skipped = new List<byte>();

            while (!result.IsValid)
            {
                skipped.AddRange(buf.Take(ConstantTable.ReadInt(38325)));
                stream.PushBack(buf, ConstantTable.ReadInt(38329), ConstantTable.ReadInt(38333));

                var headerStartFound = ConstantTable.ReadInt(38337) != 0;

                while (!headerStartFound)
                {
                    var count = stream.Read(buf, ConstantTable.ReadInt(38341), ConstantTable.ReadInt(38345));
                    if (count == 0)
                    {
                        throw new EndOfStreamException();
                    }

                    headerStartFound = PacketHeader.IsHeaderStart(buf[ConstantTable.ReadInt(38349)]);

                    if (!headerStartFound)
                    {
                        skipped.Add(buf[ConstantTable.ReadInt(38353)]);
                    }
                }

                var headerStart = ConstantTable.ReadInt(38357);
                var headerLength = ConstantTable.ReadInt(38361);
                var headerCount = stream.Read(buf, headerStart, headerLength);
                // Stream.Read may return fewer bytes than asked, so the header is topped up until
                // full.
                while (headerCount < headerLength)
                {
                    var more = stream.Read(buf, headerStart + headerCount, headerLength - headerCount);
                    if (more == 0)
                    {
                        throw new EndOfStreamException();
                    }
                    headerCount += more;
                }
                result = new PacketHeader(buf);
            }

            ReportSkippedBytes(skipped);

            return result;
        }

        /// <summary>
        /// Does nothing when no bytes were skipped. Otherwise it traces the count and a
        /// dash-separated hex dump and reports the exception through AppCenterWrapper.
        /// </summary>
        private static void ReportSkippedBytes(List<byte> skipped)
        {
            if (skipped.Count == 0) {
                return;
            }
            try {
                throw new InvalidDataException(Strings.ReadString(120968));
            } catch (InvalidDataException ex) {
                Trace.Instance.TraceError(Format(Strings.ReadString(121033), skipped.Count));
                Trace.Instance.TraceError(Strings.ReadString(121144) + BitConverter.ToString(skipped.ToArray()));
                Trace.Instance.TraceError(ex);
                AppCenterWrapper.TrackHandledException(ex, Strings.ReadString(96300), null);
            }
        }

        /// <summary>
        /// Runs on the reading thread. An event with missing tags is still dispatched after a
        /// warning. An unknown type throws, and that exception is caught here together with any
        /// handler error, so one bad event does not end the read loop.
        /// </summary>
        private void DispatchEvent(PCPEvent ev)
        {
            CrashTestInstigator.PossiblyInstigateCrash((CrashTestLocation)ConstantTable.ReadInt(38365));
            {
                if (ev.MissingTags)
                {
                    Trace.Instance.TraceWarning(Strings.ReadString(121187));
                }
                try
                {
                    var eventType = ev.GetType();
                    if (eventHandlers.ContainsKey(eventType))
                    {
                        eventHandlers[eventType].Invoke(ev);
                    }
                    else
                    {
                        Trace.Instance.TraceError(Format(Strings.ReadString(121280), eventType));
                        throw new ArgumentException(Strings.ReadString(121349));
                    }
                }
                catch (Exception ex)
                {
                    Trace.Instance.TraceVerbose(Format(Strings.ReadString(121384), ev.EventType.ToString()));
                    Trace.Instance.TraceError(ex);
                }
            }
        }

        /// <summary>
        /// Used to set the Ping interval
        /// </summary>
        private void SetPingInterval(int intervalMs)
        {
            lock (timerLock)
            {
                PingTimeMS = intervalMs;
                Trace.Instance.TraceExtremelyVerbose(Format(Strings.ReadString(121447), PingTimeMS / ConstantTable.ReadInt(38373)));

                PingTimer.Change(ConstantTable.ReadInt(38377), PingTimeMS);
            }
        }

        /// <summary>
        /// Acts only while checking is on and the connection is up. It re-arms the keep-alive timer
        /// with ConstantTable values. When a ping is outstanding and the payload's marker byte
        /// matches, it measures the round trip, traces it if longer than KeepAliveTimeMS, and
        /// clears the pending ping.
        /// </summary>
        private void OnDataReceived(IReadOnlyList<byte> data)
        {
            if (ConnectionChecking && IsConnected)
            {
                lock (timerLock)
                {
                    Trace.Instance.TraceExtremelyVerbose(Strings.ReadString(119123));
                    KeepAliveTimer?.Change(ConstantTable.ReadInt(38385), ConstantTable.ReadInt(38389));
                    if (KeepAliveSent.HasValue && data[ConstantTable.ReadInt(38393)] == ConstantTable.ReadInt(38397))
                    {
                        var duration = DateTime.UtcNow.Subtract(KeepAliveSent.Value).TotalMilliseconds;
                        if (duration > KeepAliveTimeMS)
                        {
                            Trace.Instance.TraceExtremelyVerbose(Format(Strings.ReadString(121599), duration));
                        }

                        KeepAliveSent = null;
                    }

                    ConnectionOK = ConstantTable.ReadInt(38401) != 0;
                }
            }
        }

        /// <summary>
        /// Updates the connection state on certain Exceptions, and tells the main thread to possibly continue
        /// </summary>
        private void HandleSocketError(Exception exception, bool signal = true)
        {
            if (exception is ThreadAbortException)
            {
                Trace.Instance.TraceExtremelyVerbose("ReceivePcpCommand Aborting due to connection close");
                if (!ShutdownInProgress && ConnectionChecking)
                {
                    RequestShutdown((ShutdownReason)ConstantTable.ReadInt(38405));
                }
                Thread.ResetAbort();
            }
            else if (exception is IOException)
            {
                Trace.Instance.TraceWarning(exception);
                if (IsSoftphoneHandset)
                {
                    // For a softphone, whether its process is still alive is traced to help
                    // explain the lost connection.
                    var isSoftphoneProcessAlive = ProcessUtil.IsSoftphoneAlive();
                    Trace.Instance.TraceWarning(Format(Strings.ReadString(121735), isSoftphoneProcessAlive));
                }

                IsConnected = ConstantTable.ReadInt(38409) != 0;
            }
            else if (!(exception is ObjectDisposedException))
            {
                AppCenterWrapper.TrackHandledException(exception, Strings.ReadString(96300), null);
                Trace.Instance.TraceError(exception);
            }

            if (signal) {
                dataReceivedEvent.Set();
            }
        }

        private void OnAuthChallenge(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                if (!(ev is AuthChallengeEvent))
                {
                    Trace.Instance.TraceError(Strings.ReadString(153799));
                    return;
                }
                Trace.Instance.TraceVerbose(Strings.ReadString(153888));
                // authState is moved to a ConstantTable state before the challenge is answered,
                // and ProcessAuthChallenge branches on it.
                authState = (AuthState)ConstantTable.ReadInt(52026);
                ProcessAuthChallenge((AuthChallengeEvent)ev);
            });
        }

        /// <summary>
        /// On success it wakes ConnectToServer, then on the first welcome waits for
        /// StartProcessingEvents inside this event-thread work item. It then queues the connected
        /// notification, starts pinging and hooks the Bluetooth appearance. On failure it sets
        /// connectedEvent so ConnectToServer returns without waiting out its timeout.
        /// </summary>
        private void OnAuthResponse(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                if (!(ev is WelcomeEvent))
                {
                    Trace.Instance.TraceError(Strings.ReadString(153947));
                    return;
                }
                Trace.Instance.TraceVerbose(Strings.ReadString(154024));
                Authenticated = ProcessWelcome((WelcomeEvent)ev);
                authState = (AuthState)(Authenticated ? ConstantTable.ReadInt(52034) : ConstantTable.ReadInt(52030));
                if (Authenticated)
                {
                    connectedEvent.Set();
                    if (!phoneInitialized)
                    {
                        startProcessingEvent.WaitOne();
                        phoneInitialized = ConstantTable.ReadInt(52038) != 0;
                    }
                    QueueConnectedNotification();
                    SetPingInterval(PingTimeMS);
                    if (Configuration.BluetoothAppearance != null)
                    {
                        RequestBluetoothConfig();
                        Configuration.BluetoothAppearance.NeedNewConfigInfo += RequestBluetoothConfig;
                        Configuration.BluetoothAppearance.SendAttachToCall += OnSendAttachToCall;
                    }
                }
                else
                {
                    Trace.Instance.TraceError(Strings.ReadString(154073));
                    IsConnected = ConstantTable.ReadInt(52042) != 0;
                    connectedEvent.Set();
                }
            });
        }

        private void RequestBluetoothConfig(object sender, EventArgs e)
        {
            RequestBluetoothConfig();
        }

        /// <summary>
        /// Sends the request for Bluetooth configuration. It runs once after authentication and
        /// again whenever the appearance raises NeedNewConfigInfo.
        /// </summary>
        private void RequestBluetoothConfig()
        {
            Send(new AltUIntAndEmptyStringCommand());
        }

        private void OnSendAttachToCall(object sender, EventArgs e)
        {
            var result = Send(new UIntAndEmptyStringCommand());
        }

        /// <summary>
        /// Merges the JSON into the existing Parameters only after authentication; earlier
        /// parameter events are dropped.
        /// </summary>
        private void OnParametersUpdate(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                if (!(ev is PhoneParametersEvent))
                {
                    Trace.Instance.TraceError(Strings.ReadString(154148));
                    return;
                }
                Trace.Instance.TraceVerbose(Strings.ReadString(154249));
                if (Authenticated)
                {
                    Parameters.UpdateWithJson(((PhoneParametersEvent)ev).Parameters);
                }
            });
        }

        /// <summary>
        /// Like OnEmergencyAlert, OnReminder, OnAgentLogin, OnBlfUpdate and OnAlarmUpdate below, it
        /// runs on the event thread, drops the event before authentication, and passes it to
        /// PhoneUpdate without checking the handler's result.
        /// </summary>
        private void OnPhoneUpdate(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                Trace.Instance.TraceVerbose(Strings.ReadString(154326));
                if (!Authenticated)
                {
                    return;
                }
                RaisePhoneUpdate(ev);
            });
        }

        private void OnEmergencyAlert(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                Trace.Instance.TraceVerbose(Strings.ReadString(154387));
                if (!Authenticated)
                {
                    return;
                }
                RaisePhoneUpdate(ev);
            });
        }

        private void OnReminder(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                Trace.Instance.TraceVerbose(Strings.ReadString(154452));
                if (!Authenticated)
                {
                    return;
                }
                RaisePhoneUpdate(ev);
            });
        }

        private void OnAgentLogin(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                Trace.Instance.TraceVerbose(Strings.ReadString(154513));
                if (!Authenticated)
                {
                    return;
                }
                RaisePhoneUpdate(ev);
            });
        }

        private void OnBlfUpdate(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                Trace.Instance.TraceChatter(Strings.ReadString(154590));
                if (!Authenticated)
                {
                    return;
                }
                RaisePhoneUpdate(ev);
            });
        }

        private void OnAlarmUpdate(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                Trace.Instance.TraceVerbose(Strings.ReadString(154649));
                if (!Authenticated)
                {
                    return;
                }
                RaisePhoneUpdate(ev);
            });
        }

        /// <summary>
        /// After authentication a server error forces a shutdown even if checking is off. Before
        /// authentication it means the login was refused: IsPhoneAlreadyInUse is set,
        /// ConnectToServer is woken and the socket is closed.
        /// </summary>
        private void OnForceShutdown(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                if (Authenticated)
                {
                    var errorEvent = ev as PhoneErrorEvent;
                    PhoneErrorCode errorCode = errorEvent?.ErrorCode;
                    ForceShutdown = ConstantTable.ReadInt(52046) != 0;
                    RequestShutdown(errorCode);
                    return;
                }
                IsPhoneAlreadyInUse = ConstantTable.ReadInt(52050) != 0;
                connectedEvent.Set();
                AbortAllThreads();
            });
        }

        /// <summary>
        /// Drops the event before authentication and traces a warning when PhoneUpdate reports it
        /// unhandled, or, with no subscriber, when the ConstantTable default is false.
        /// </summary>
        private void ForwardEvent(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                if (Authenticated)
                {
                    if (!RaisePhoneUpdate(ev))
                    {
                        Trace.Instance.TraceWarning(Strings.ReadString(154718));
                    }
                }
            });
        }

        /// <summary>
        /// The forwarded event is queued, while the server time is set directly on the reading
        /// thread regardless of Authenticated.
        /// </summary>
        private void OnTimeSync(PCPEvent ev)
        {
            ForwardEvent(ev);

            var timeSync = ev as TimeSyncEvent;
            if (timeSync == null) {
                return;
            }
            ServerTimeExpert.Instance.ServerTimeSinceEpoch = timeSync.DeltaTime;
        }

        /// <summary>
        /// With no subscriber it returns a ConstantTable default. With several subscribers the
        /// multicast Invoke returns the last handler's result.
        /// </summary>
        private bool RaisePhoneUpdate(PCPEvent ev)
        {
            var flag = ConstantTable.ReadInt(38413) != 0;

            if (PhoneUpdate != null)
            {
                flag = PhoneUpdate.Invoke(this, ev);
            }

            return flag;
        }

        private void OnAcdUpdate(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                if (Authenticated)
                {
                    if (ACDUpdate != null)
                    {
                        if (!ACDUpdate.Invoke(this, ev))
                        {
                            Trace.Instance.TraceWarning(Strings.ReadString(154783));
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Queued on the event thread so the clear is raised after ACD events already queued.
        /// </summary>
        public void ClearAcdState()
        {
            eventThread.ExecAsync(RaiseAcdCleared);
        }

        /// <summary>
        /// ContactsUpdated is raised only when the user update reports a changed contact list.
        /// </summary>
        private void OnUserUpdate(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                if (Authenticated)
                {
                    var userUpdate = ev as UserUpdateEvent;
                    if (userUpdate != null)
                    {
                        if (userUpdate.UserContactListChanged)
                        {
                            ContactsUpdated?.Invoke(this, EventArgs.Empty);
                        }
                    }
                }
            });
        }

        private void OnBluetoothUpdate(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                if (!Authenticated)
                {
                    return;
                }
                var bluetoothState = ev as BluetoothStateEvent;
                if (bluetoothState == null)
                {
                    return;
                }
                if (Configuration.BluetoothAppearance == null)
                {
                    Trace.Instance.TraceInformation(Strings.ReadString(154844), new object[ConstantTable.ReadInt(52054)]);
                    return;
                }
                ResetCommand.StatusCode operation = bluetoothState.OperationType;
                if ((int)operation == ConstantTable.ReadInt(52058))
                {
                    Configuration.BluetoothAppearance.UpdateEnabledState(bluetoothState.EnabledInfo);
                    return;
                }
                // Codes are read relative to a ConstantTable base B: B selects the device list,
                // B+1 the connection info and B+4 the active call. Every other code, such as B+2
                // or B+3, is only traced.
                switch ((int)operation - ConstantTable.ReadInt(52062))
                {
                    case 0:
                        Configuration.BluetoothAppearance.UpdateDeviceList(bluetoothState.DeviceList);
                        return;
                    case 1:
                        Configuration.BluetoothAppearance.UpdateConnectionInfo(bluetoothState.ConnectionInfo);
                        return;
                    case 4:
                        Configuration.BluetoothAppearance.OnActiveCall(bluetoothState.ActiveCallInfo);
                        return;
                    default:
                        Trace.Instance.TraceVerbose(Format(Strings.ReadString(154957), bluetoothState.OperationType));
                        return;
                }
            });
        }

        /// <summary>
        /// Unlike most handlers, this raises BlfReceived without checking Authenticated.
        /// </summary>
        private void OnBlfData(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                var rawData = ev as PcpRawDataEvent;
                if (rawData == null)
                {
                    return;
                }
                BlfReceived?.Invoke(this, rawData.Data);
            });
        }

        private void OnReconfigure(PCPEvent ev)
        {
            eventThread.ExecAsync(() =>
            {
                if (!(ev is PcpValidityEventEleven))
                {
                    return;
                }
                ReconfigureReceived?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Runs on the reading thread and acts only for softphones. It stores the seconds and
        /// restarts rebootTimer with one of two ConstantTable periods, chosen by whether the
        /// countdown is at or above a ConstantTable threshold.
        /// </summary>
        private void OnRebootCountdown(PCPEvent ev)
        {
            var countdown = ev as PcpSecondsEvent;
            if (countdown == null) {
                return;
            }
            if (!IsSoftphoneHandset) {
                return;
            }
            rebootSecondsRemaining = countdown.Seconds;
            Trace.Instance.TraceVerbose(Format(Strings.ReadString(121772), rebootSecondsRemaining));
            var nextPeriodicity = countdown.Seconds >= ConstantTable.ReadInt(38417) ? ConstantTable.ReadInt(38425) : ConstantTable.ReadInt(38421);
            rebootTimer.Change(ConstantTable.ReadInt(38429), nextPeriodicity);
        }

        /// <summary>
        /// Reports the remaining seconds on every tick, then counts down. With a step of 1, a
        /// countdown of 3 reports 3, 2, 1 and 0 on successive ticks. On the tick that reports 0,
        /// the countdown is reset, the timer is re-timed from ConstantTable and the phone is
        /// rebooted.
        /// </summary>
        private void RebootTimerTick(object state)
        {
            Trace.Instance.TraceVerbose(Format(Strings.ReadString(121772), rebootSecondsRemaining));
            RebootTimerUpdate?.Invoke(this, rebootSecondsRemaining);
            if (rebootSecondsRemaining == 0) {
                rebootSecondsRemaining = ConstantTable.ReadInt(38433);
                rebootTimer.Change(ConstantTable.ReadInt(38437), ConstantTable.ReadInt(38441));
                RebootPhone();
                return;
            }
            rebootSecondsRemaining -= ConstantTable.ReadInt(38445);
        }

        public void ShutdownPhoneApps()
        {
            Trace.Instance.TraceVerbose(Strings.ReadString(121803));
            var result = Send(new RebootPhonePcpCmd(ConstantTable.ReadInt(38449) != 0));
        }

        /// <summary>
        /// Calls Shutdown directly rather than RequestShutdown, so the reboot tears the connection
        /// down even when checking is off or a shutdown is already running.
        /// </summary>
        private void RebootPhone()
        {
            Trace.Instance.TraceVerbose(Strings.ReadString(121856));
            var result = Send(new RebootPhonePcpCmd(ConstantTable.ReadInt(38453) != 0));
            Trace.Instance.TraceVerbose(Strings.ReadString(121901));
            Shutdown(new PhoneErrorCode((ShutdownReason)ConstantTable.ReadInt(38457)));
        }

        /// <summary>
        /// Empty on purpose in effect: mapping a type here drops it without DispatchEvent's
        /// unknown-type error.
        /// </summary>
        private void IgnoreEvent(PCPEvent ev)
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Challenge from server, create and send authentication command in response.
        /// </summary>
        /// <param name="challenge"></param>
        private bool ProcessAuthChallenge(AuthChallengeEvent challenge)
        {
            // Answers only when authState differs from a ConstantTable state. The response is
            // built from PcpCmdFactory.AuthCommand with AdminProto attached. authState then moves
            // to one of two ConstantTable states, depending on whether Send returned the success
            // code, but only if it still holds the expected state.
            AuthState currentState = authState;

            if ((int)currentState != ConstantTable.ReadInt(38461))
            {
                AuthResponseCmd commandAuth = PcpCmdFactory.AuthCommand;
                challenge.Proto = AdminProto;
                commandAuth.AddChallenge(challenge);

                bool result = (Send(commandAuth) == ConstantTable.ReadInt(38465));

                ACDLoginCmd = new ACDLoginCommand(commandAuth);

                if ((int)authState == ConstantTable.ReadInt(38469))
                {
                    authState = (AuthState)(result ? ConstantTable.ReadInt(38477) : ConstantTable.ReadInt(38473));
                }
            }

            return ConstantTable.ReadInt(38481) != 0;
        }

        /// <summary>
        /// Determines the phone's authentication status. If the server has accepted a phone,
        /// this will return true.
        /// </summary>
        /// <param name="welcome"></param>
        private bool ProcessWelcome(WelcomeEvent welcome)
        {
            Trace.Instance.TraceStart();

            bool result;
            AuthReason authResults;

            // The welcome is only judged when authState is in a ConstantTable state; otherwise the
            // result is true exactly when whether authState equals another state matches a
            // ConstantTable flag.
            if ((int)authState == ConstantTable.ReadInt(38485))
            {
                if (!welcome.Valid)
                {
                    result = ConstantTable.ReadInt(38505) != 0;
                    authResults = (AuthReason)ConstantTable.ReadInt(38509);
                }
                else if ((welcome.LegacyAppearanceConfiguration != Empty) && (welcome.LoginSipUserId == serverLoginInfo.User))
                {
                    if (phoneInitialized)
                    {
                        result = RaisePhoneUpdate(welcome);
                    }
                    else
                    {
                        Trace.Instance.TraceVerbose("PhoneParameters String=" + welcome.Parameters);

                        // Parameters is built first because both configuration constructors need
                        // its UseServerDialPlan.
                        Parameters = new PhoneParameters(welcome.Parameters);

                        var legacy = new LegacyStationAppearanceConfiguration(welcome.LegacyAppearanceConfiguration, Parameters.UseServerDialPlan);

                        if (IsNullOrEmpty(welcome.PfkConfiguration))
                        {
                            Configuration = legacy;
                        }
                        else
                        {
                            Configuration = new PfkConfiguration(legacy, welcome.PfkConfiguration, Parameters.UseServerDialPlan);
                        }

                        result = ConstantTable.ReadInt(38489) != 0;
                    }

                    authResults = result ? (AuthReason)ConstantTable.ReadInt(38493) : WelcomeFailureCode;
                }
                else
                {
                    result = ConstantTable.ReadInt(38497) != 0;
                    authResults = (AuthReason)ConstantTable.ReadInt(38501);
                }

                OnAuthResult(authResults);
            }
            else
            {
                result = (((int)authState == ConstantTable.ReadInt(38513)) ? 1 : 0) == ConstantTable.ReadInt(38517);
            }

            Trace.Instance.TraceStop(Format($@"{result}"));

            return result;
        }

        /// <summary>
        /// A callback method for the separate thread to call to process authentication response
        /// </summary>
        /// <param name="reason"></param>
        private void OnAuthResult(AuthReason reason)
        {

        }

        /// <summary>
        /// Send the given commmand to the PCP server.
        /// </summary>
        /// <param name="cmd"></param>
        public int Send(PCPCommand cmd)
        {
            if (SimulateDisconnect)
            {
                return ConstantTable.ReadInt(38521);
            }

            int result = ConstantTable.ReadInt(38525);

            lock (sendLock)
            {
                if (Stream != null)
                {
                    if (Stream.CanWrite)
                    {
                        try
                        {
                            byte[] data = cmd.ToBytes();

                            if (!(cmd is RawTagCommand))
                            {
                                Trace.Instance.TraceVerbose(Format($@"Sent [{cmd.GetType()}]"));
                                Trace.Instance.TraceChatter(Format($@"Sent Command [{cmd.GetType()}]:  {BitConverter.ToString(data)}"));

                            }

                            Stream.Write(data, ConstantTable.ReadInt(38533), data.Length);

                            result = ConstantTable.ReadInt(38537);
                        }
                        catch (Exception)
                        {
                            result = ConstantTable.ReadInt(38541);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reports a ConstantTable timeout reason to OnAuthResult while holding authLock.
        /// </summary>
        private void AuthTimeout(object state)
        {
            lock (authLock)
            {
                OnAuthResult((AuthReason)ConstantTable.ReadInt(38549));
            }
        }

        /// <summary>
        /// Handles timeouts for the Ping Timer
        /// </summary>
        private void PingTimerTimeout(object state)
        {
            lock (timerLock)
            {
                if (!KeepAliveSent.HasValue) {
                    KeepAliveSent = DateTime.UtcNow;
                }
                bool pingSent;
                for (pingSent = ConstantTable.ReadInt(38557) != 0; !pingSent; pingSent = SendPing()) {
                }
                RestartKeepAliveTimer();
            }
        }

        /// <summary>
        /// Asks SleepController to keep the machine awake, then sends the factory ping; its true
        /// and false results both come from ConstantTable.
        /// </summary>
        private bool SendPing()
        {
            SleepController.PreventSleep(ConstantTable.ReadInt(38561) != 0);
            try {
                Trace.Instance.TraceExtremelyVerbose(Strings.ReadString(122056));
                Send(PcpCmdFactory.PingCommand);
                return ConstantTable.ReadInt(38565) != 0;
            } catch (Exception ex) {
                var instance = Trace.Instance;
                instance.TraceVerbose(Strings.ReadString(122081));
                instance.TraceError(ex);
                return ConstantTable.ReadInt(38569) != 0;
            }
        }

        /// <summary>
        /// Due time is KeepAliveTimeMS, so each ping moves the lost-connection deadline to that
        /// long after the ping; the period comes from ConstantTable.
        /// </summary>
        private void RestartKeepAliveTimer()
        {
            if (ConnectionChecking)
            {
                Trace.Instance.TraceExtremelyVerbose(Format(Strings.ReadString(122140), KeepAliveTimeMS / ConstantTable.ReadInt(38573)));
                KeepAliveTimer?.Change(KeepAliveTimeMS, ConstantTable.ReadInt(38577));
            }
        }

        /// <summary>
        /// A deadline that passes while checking is off is ignored. Otherwise IsConnected is
        /// changed, which stops the read loops at their next check, the timing log is dumped and
        /// the waiter is woken.
        /// </summary>
        private void KeepAliveTimeout(object state)
        {
            if (!ConnectionChecking)
            {
                Trace.Instance.TraceVerbose(Strings.ReadString(122217));
                return;
            }

            lock (timerLock)
            {
                if (IsConnected)
                {
                    Trace.Instance.TraceVerbose(Strings.ReadString(122403));
                    IsConnected = ConstantTable.ReadInt(38585) != 0;
                    DumpTimingLog();
                    dataReceivedEvent.Set();
                }
            }
        }

        private void RequestShutdown(ShutdownReason reason)
        {
            RequestShutdown(new PhoneErrorCode(reason));
        }

        /// <summary>
        /// Proceeds when forced, or when no shutdown is running and checking is on. Shutdown sets
        /// ShutdownInProgress inside the lock, so a second request does not repeat it.
        /// </summary>
        private void RequestShutdown(PhoneErrorCode errorCode)
        {
            lock (shutdownLock)
            {
                if (ForceShutdown || (!ShutdownInProgress && ConnectionChecking))
                {
                    Trace.Instance.TraceError(errorCode.ErrorString);
                    Shutdown(errorCode);
                }
            }
        }

        /// <summary>
        /// The flag is set before Disconnect so the receive side skips its disconnected
        /// notification. DisconnectHandler then runs on the calling thread.
        /// </summary>
        private void Shutdown(PhoneErrorCode errorCode)
        {
            ShutdownInProgress = ConstantTable.ReadInt(38593) != 0;

            Disconnect(ConstantTable.ReadInt(38597) != 0);

            if (DisconnectHandler != null)
            {
                DisconnectHandler(this, new PhoneShutdownEventArgs(errorCode));
            }
        }

        private void StartReceiveThread()
        {
            Trace.Instance.TraceInformation("Starting ReceiveThread", new object[ConstantTable.ReadInt(38601)]);
            ThreadPoolWrapper.DoAction(new Action(RecvThread), "PcpConnectionImpl::ReceiveThread()");
        }

        /// <summary>
        /// NotifyConnected and NotifyDisconnected differ only in their ConstantTable NotifyLevel.
        /// Each copies the handler to a local so a concurrent unsubscribe cannot null it between
        /// the check and the call.
        /// </summary>
        private void NotifyConnected(object state)
        {
            var handler = ConnectionNotifyHandler;
            if (handler == null) {
                return;
            }
            handler(this, new ConnectEventArgs((NotifyLevel)ConstantTable.ReadInt(38605)));
        }

        private void NotifyDisconnected(object state)
        {
            var handler = ConnectionNotifyHandler;
            if (handler == null) {
                return;
            }
            handler(this, new ConnectEventArgs((NotifyLevel)ConstantTable.ReadInt(38609)));
        }

        /// <summary>
        /// Raises ACDUpdate with a null event to mean the ACD state was cleared, so subscribers
        /// must accept null.
        /// </summary>
        private void RaiseAcdCleared()
        {
            var handler = ACDUpdate;
            if (handler == null) {
                return;
            }
            var handled = handler(this, null);
        }

        #endregion
    }
}
