using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Utility;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Answer of the dialing interface when a number has more segments to dial
    /// </summary>
    public enum DialNext
    {
        YES,
        NO
    }

    /// <summary>
    /// Asks the user whether to dial the next segment of a number (e.g. digits after a pause).
    /// Without a user interface attached, dialing goes on.
    /// </summary>
    public class DialingInterface
    {
        /// <summary>
        /// Key of the intercom appearance in the phone's appearance table
        /// </summary>
        public const string INTERCOM_APPEARANCE_ID = "Intercom";

        private InteractiveDialingInterface prompt;

        public DialingInterface(InteractiveDialingInterface prompt = null)
        {
            this.prompt = prompt;
        }

        public InteractiveDialingInterface Prompt
        {
            get { return prompt; }
            set { prompt = value; }
        }

        public DialNext PromptForDialNextNumberSequence(string sequence)
        {
            if (prompt == null)
                return DialNext.YES;
            DialogResult answer = prompt.PromptForDialNextNumberSequence(sequence);
            return (answer == DialogResult.Yes || answer == DialogResult.OK) ? DialNext.YES : DialNext.NO;
        }
    }

    /// <summary>
    /// The core of Phone: its state (calls, appearances, prefixes, handlers) and its construction
    /// over a PC/P connection. The other parts of the class act on these.
    /// </summary>
    public partial class Phone
    {
        #region Fields
        private readonly Dictionary<CallID, Call> _calls = new Dictionary<CallID, Call>();
        private readonly object _callsLock = new object();
        private readonly List<Call> activeCalls = new List<Call>();
        private readonly object activeCallsLock = new object();
        private readonly Dictionary<CallID, PCPCommand> pendingCmds = new Dictionary<CallID, PCPCommand>();
        private readonly object eventLock = new object();
        private readonly object eventLock2 = new object();
        private readonly PendingCallInfo phoneState = new PendingCallInfo();
        private readonly List<QueuePfkInfo> pendingQueueUpdates = new List<QueuePfkInfo>();
        private readonly object queueStatusLock = new object();
        protected Dictionary<Type, Func<PCPEvent, bool>> eventActions;
        private int missedCallCount;
        private int _availableAudioChannels;

        private ConnectionEventHandler connectionHandler;
        private ReminderEvent.ParkReminderEventHandler parkReminderHandler;
        private MessageUpdateHandler messageUpdateHandler;
        private Phone.VoicemailCountUpdateHandler voicemailCountHandler;
        private ShutdownEventHandler shutdownHandler;
        private TimeUpdateHandler timeDeltaHandler;
        private NewCallHandler NewCall2;
        private EventHandler<Call> callStartedDialing;
        private EventHandler<Call> callStoppedDialing;
        private CallUpdateHandler callChangeHandler;
        private DNDUpdateHandler dndUpdateHandler;
        private MuteUpdateHandler MuteUpdate;
        private PresenceUpdateHandler presenceUpdateHandler;
        private EventHandler<bool> busyStateHandler;
        private CallHistoryHandler CallHistoryAdded;
        private CallHistoryHandler CallHistoryModified;
        private EventHandler AppearancesChanged2;
        private QueuePfkInfoHandler queueStatusHandler;
        private EventHandler<int> countChangedHandler;

        private string voicemailPrefix = string.Empty;
        private string externalPrefix;
        private string callPickupPrefix = string.Empty;
        private bool dndState;
        private int userPresence;
        private PfkAndAppearanceConfiguration configuration;
        private PhoneParameters parameters;
        private ConferenceMgr conferenceMgr;
        private FensatixServer fensatixServer;
        private ManualResetEvent waitingForEventHandlers = new ManualResetEvent(true);
        private CallCmdIndex commandIndex = CallCmdIndex.cci_None;
        private Call currentCallValue;
        private bool dialLiteral;
        private ContactInfoSource contactInfoSource;
        private readonly LoggedOnHandset handset;
        #endregion

        #region Constructors
        protected Phone()
        {
            Recorder = new AudioRecorderImpl();
            DialingInterface = new DialingInterface();
            initializeEventActionTable();
        }

        public Phone(PCPConnection connection, LoggedOnHandset handset) : this()
        {
            this.handset = handset;
            // the server's handset of this logon: the Windows softphone is Interact's own, a handset with a MAC address of its own is an office phone
            if (handset != null)
            {
                PhoneType = handset.isWindowsHandset() ? Fensatix.Interact.UI.PhoneType.Interact : Fensatix.Interact.UI.PhoneType.OfficePhone;
            }
            Connection = connection;
            conferenceMgr = new ConferenceMgr(this);

            if (connection != null)
            {
                // the connection has already read the welcome; take its configuration and parameters
                parameters = connection.Parameters;
                configuration = connection.Configuration;
                connection.PhoneUpdate += OnConnectionEvent;
                connection.DisconnectHandler += OnConnectionShutdown;
                if (configuration != null && parameters != null)
                    configureAppearances();
                // the connection holds the phone's events back until a phone listens to them
                connection.StartProcessingEvents();
            }
        }
        #endregion

        #region Events
        public event EventHandler<string> AppearanceUsageChanged;
        public event EventHandler ContactInfoChanged;
        public event EventHandler<int> MissedCallCountChanged;

        public event EventHandler<int> MissedCallUpdate
        {
            add { MissedCallCountChanged += value; }
            remove { MissedCallCountChanged -= value; }
        }
        public event EventHandler<RecordStateEventArgs> RecordStateChanged;
        public event EventHandler StateChanged;
        public event EventHandler TransferStateChanged;
        public event EventHandler CallHistoryCleared;
        public event CallHistoryHandler CallHistoryDeleted;
        public event EventHandler<Call> CurrentCallUpdated;

        /// <summary>
        /// Missed call count changed (count)
        /// </summary>
        public event EventHandler<int> CountChanged
        {
            add { countChangedHandler += value; }
            remove { countChangedHandler -= value; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The PC/P connection to the phone
        /// </summary>
        public PCPConnection Connection { get; private set; }

        /// <summary>
        /// All calls the phone reported, by id
        /// </summary>
        public Dictionary<CallID, Call> Calls
        {
            get { return _calls; }
        }

        public Dictionary<string, Appearance> Appearances { get; } = new Dictionary<string, Appearance>();
        public Dictionary<string, LineAppearance> OutsideLineAppearances { get; } = new Dictionary<string, LineAppearance>();
        public Dictionary<string, RingAppearance> QueueAppearances { get; } = new Dictionary<string, RingAppearance>();
        public Dictionary<string, RingAppearance> ACDAppearances { get; } = new Dictionary<string, RingAppearance>();
        public Dictionary<SuperviseMode, SuperviseAppearance> SuperviseAppearances { get; } = new Dictionary<SuperviseMode, SuperviseAppearance>();
        public Dictionary<int, QueueAlarm> QueueAlarms { get; } = new Dictionary<int, QueueAlarm>();

        public CallAppearance DefaultAppearance { get; private set; }
        public CallAppearance MyAppearance { get; private set; }

        public virtual Appearance BluetoothAppearance
        {
            get { return Configuration == null ? null : Configuration.BluetoothAppearance; }
        }

        /// <summary>
        /// A queue alarm is on
        /// </summary>
        public bool QueueAlarmActive { get; private set; }

        /// <summary>
        /// Id of the appearance the next call goes out on
        /// </summary>
        private string AppearanceToUse { get; set; } = string.Empty;

        public bool HasIntercom { get; private set; }
        public bool IntercomInUse { get; private set; }
        public bool UseIntercom { get; set; }

        public DialingInterface DialingInterface { get; set; }

        /// <summary>
        /// Contact uid to send with the next dial command
        /// </summary>
        public string ContactDialUid { get; set; }

        /// <summary>
        /// Area code of this phone; numbers are matched against contacts with it
        /// </summary>
        public string LocalAreaCode { get; set; } = string.Empty;

        public int NewMessagesCount { get; private set; }

        public AudioRecorder Recorder { get; private set; }

        /// <summary>
        /// Record every call automatically (and where that setting came from, for usage logs)
        /// </summary>
        public bool IsRecordAll { get; set; }
        public string RecordAllSource { get; set; } = string.Empty;

        /// <summary>
        /// Recording is allowed for this user and phone
        /// </summary>
        public bool RecordingAllowed { get; set; } = true;

        /// <summary>
        /// A recording was asked for before the call could be recorded
        /// </summary>
        public bool PendingRecording { get; set; }

        /// <summary>
        /// A further recording can start: recording is allowed and an audio channel is free for it
        /// </summary>
        public bool CanRecord
        {
            get { return RecordingAllowed && AvailableAudioChannels > 0; }
        }

        /// <summary>
        /// Audio channels free for conference legs and recordings
        /// </summary>
        public int AvailableAudioChannels
        {
            get
            {
                int used;
                lock (activeCallsLock)
                {
                    used = activeCalls.Count(c => c.IsActive);
                }
                return Math.Max(0, _availableAudioChannels - Math.Max(0, used - 1));
            }
        }

        public bool HaveAudioDevices { get; protected set; } = true;

        /// <summary>
        /// The phone is the Windows softphone (its handset has no MAC address of its own)
        /// </summary>
        public bool IsSoftphone
        {
            get { return handset != null && handset.isWindowsHandset(); }
        }

        public virtual bool SupportsVolumeControl
        {
            get { return false; }
        }

        // shared preference keys of the ring settings
        protected const string RING_BOTH = "RingBoth";
        protected const string RING_VOLUME = "RingVolume";

        /// <summary>
        /// Volume and audio path controls between the phone and the UI
        /// </summary>
        public VolumeControlMessenger VolumeControl { get; } = new VolumeControlMessengerImpl();

        /// <summary>
        /// Emergency alerts between the phone and the UI
        /// </summary>
        public AlertControlMessenger AlertControl { get; } = new AlertControlMessenger();

        /// <summary>
        /// Audio device state the softphone last reported
        /// </summary>
        public AudioDeviceState CurrentAudioDeviceState { get; protected set; } = AudioDeviceState.Normal;

        /// <summary>
        /// The connection to the phone goes through the server's spoof port
        /// </summary>
        public bool UsingSpoofPort
        {
            get
            {
                PCPConnectionImpl impl = Connection as PCPConnectionImpl;
                return impl != null && impl.SpoofPort;
            }
        }

        /// <summary>
        /// Kind of phone this is (the primary phone unless set otherwise)
        /// </summary>
        public Fensatix.Interact.UI.PhoneType PhoneType { get; set; } = Fensatix.Interact.UI.PhoneType.Primary;

        /// <summary>
        /// Name of the Bluetooth device linked to the phone, or empty
        /// </summary>
        public string BluetoothDeviceName
        {
            get { return BluetoothAppearance == null ? string.Empty : BluetoothAppearance.DisplayName; }
        }

        /// <summary>
        /// The BLF id is this phone's handset
        /// </summary>
        public bool IsMyBlfId(BLFID id)
        {
            return id != null && handset != null && handset.NodeID != null && handset.NodeID.ID != null && handset.NodeID.ID.Equals(id);
        }

        /// <summary>
        /// Hold call (not privately)
        /// </summary>
        public void Hold(Call call)
        {
            Hold(call, false);
        }

        public IPAddress PhoneIPAddress
        {
            get { return Connection == null ? null : Connection.IPAddress; }
        }

        /// <summary>
        /// Description of the handset this phone is (as shown in the handset list)
        /// </summary>
        public string Description
        {
            get { return handset == null ? string.Empty : handset.Description; }
        }

        /// <summary>
        /// Node id of the handset this phone is
        /// </summary>
        public uint HandsetId
        {
            get { return handset == null || handset.NodeID == null || handset.NodeID.ID == null ? 0 : handset.NodeID.ID.ID; }
        }

        /// <summary>
        /// The logged on user (from the server configuration)
        /// </summary>
        public User User
        {
            get { return FensatixServerInstance == null ? null : FensatixServerInstance.CurrentUser; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// An event from the connection: handled by the event table, then the command waiting for it completes.
        /// </summary>
        private bool OnConnectionEvent(object sender, PCPEvent pcpEvent)
        {
            bool handled = DispatchEvent(sender, pcpEvent);

            // new calls, ended calls and call states complete their commands in their handlers
            if (pcpEvent is NewOutCallEvent || pcpEvent is CallEndedEvent || pcpEvent is App.CallStatusEvent)
                return handled;

            CallID key = pcpEvent is App.ConferenceIdEvent ? ((App.ConferenceIdEvent)pcpEvent).ConferenceID : pcpEvent.UniqueID;
            if (key != null && pendingCmds.ContainsKey(key))
                CompletePendingCommand(pcpEvent);
            return handled;
        }

        private void OnConnectionShutdown(object sender, PhoneShutdownEventArgs e)
        {
            Shutdown(e);
        }

        /// <summary>
        /// The phone closed: tell the listeners
        /// </summary>
        protected void Shutdown(PhoneShutdownEventArgs e)
        {
            Trace.Instance.TraceInformation("Phone shutdown: " + (e == null ? string.Empty : e.PhoneErrorCode?.Reason.ToString()));
            shutdownHandler?.Invoke(this, e);
        }

        /// <summary>
        /// A call the phone reported for the first time: keep it and count its appearance as used.
        /// </summary>
        private Call initCall(CallEvent callEvent)
        {
            CallImpl call = new CallImpl(callEvent, this);
            lock (_callsLock)
            {
                _calls[call.ID] = call;
            }
            lock (activeCallsLock)
            {
                if (!activeCalls.Contains(call))
                    activeCalls.Add(call);
            }

            Appearance appearance;
            if (call.UsingIntercom)
            {
                IntercomInUse = true;
                if (Appearances.TryGetValue(DialingInterface.INTERCOM_APPEARANCE_ID, out appearance))
                    appearance.IncrementUsage();
            }
            else if (call.Appearance != null && Appearances.TryGetValue(call.Appearance, out appearance))
            {
                appearance.IncrementUsage();
                appearance.Call = call;
            }
            return call;
        }

        /// <summary>
        /// New state of a known call
        /// </summary>
        private void SetCallState(App.CallStatusEvent statusEvent)
        {
            if (statusEvent == null || statusEvent.UniqueID == null)
                return;
            Call call;
            lock (_callsLock)
            {
                _calls.TryGetValue(statusEvent.UniqueID, out call);
            }
            if (call == null)
            {
                Trace.Instance.TraceWarning("Call state for unknown call " + statusEvent.UniqueID);
                return;
            }
            bool wasHeld = call.State != null && call.State.IsOnHold;
            if (call.updateState(statusEvent))
            {
                CallStateChange(this, call);
                if (call.State != null && wasHeld != call.State.IsOnHold)
                    OnHeldUpdate?.Invoke(this, call);
            }
        }

        /// <summary>
        /// End the Bluetooth call that rang before the phone reported it
        /// </summary>
        protected virtual void EndDetachedBluetoothCall()
        {
            RemoveDetachedBluetoothCall();
        }

        /// <summary>
        /// Take the Bluetooth call over to this handset
        /// </summary>
        public virtual void AttachBluetoothCall()
        {
            EndDetachedBluetoothCall();
            (BluetoothAppearance as BluetoothAppearance)?.AttachCall();
        }

        /// <summary>
        /// A queue alarm went on or off
        /// </summary>
        public virtual void HandleAlarmStateChange(bool newAlarmState)
        {
            if (QueueAlarmActive == newAlarmState)
                return;
            QueueAlarmActive = newAlarmState;
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnDNDChange(bool dnd)
        {
            dndState = dnd;
            dndUpdateHandler?.Invoke(this, dnd);
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnPresenceChange(int presenceIndex)
        {
            userPresence = presenceIndex;
            presenceUpdateHandler?.Invoke(this, presenceIndex);
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void CurrentCallChanged()
        {
            CurrentCallUpdated?.Invoke(this, currentCallValue);
            if (currentCallValue != null)
                callChangeHandler?.Invoke(this, currentCallValue);
            UpdateRecorder();
        }

        /// <summary>
        /// Bring the recorder in line with the calls: record-all starts recordings of new active calls.
        /// </summary>
        private void UpdateRecorder()
        {
            UpdateRecording();
        }

        /// <summary>
        /// Dial number from within call (transfer, voicemail): on the call's appearance, literally or through the dial plan
        /// </summary>
        private void DialNumber(Call call, string number, bool literal)
        {
            bool previous = DialLiteral;
            DialLiteral = literal;
            try
            {
                Appearance appearance = null;
                if (call != null && call.Appearance != null)
                    Appearances.TryGetValue(call.Appearance, out appearance);
                DialNumber(number, true, appearance);
            }
            finally
            {
                DialLiteral = previous;
            }
        }

        /// <summary>
        /// The external (outside line) prefix from the server's dial plan
        /// </summary>
        private string GetExternalPrefix(FensatixServer server)
        {
            if (server == null)
                return string.Empty;
            return server.ExternalPrefix ?? string.Empty;
        }
        #endregion
    }
}
