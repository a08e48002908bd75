using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Fensatix.Analytics;
using Fensatix.Interact.Utility;
using NAudio.Wave;
using System;
using Fensatix.Utility;
using App;

//
// VergePhone.cs - a subclass of Phone for supporting Fensatix Verge phones.
//
namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Support the Verge phone
    /// </summary>
    public class VergePhone : Phone
    {
        public delegate void AudioDeviceStateHandler(object sender, AudioDeviceState ev);

        public event AudioDeviceStateHandler AudioDeviceStateUpdate;

        /// <summary>
        /// The Verge phone can forward unanswered calls to voicemail
        /// </summary>
        public override bool CanSendUnansweredToVm
        {
            get { return true; }
        }

        /// <summary>
        /// The Verge phone keeps phone-indexed data in the Interact Server
        /// </summary>
        public override bool CanDeleteHistoryEntry
        {
            get { return true; }
        }

        /// <summary>
        /// Return the Bluetooth device that is sending appearance data to Interact, if it is Verge, or null
        /// </summary>
        public override Appearance BluetoothAppearance
        {
            get { return _bluetoothAppearance; }
        }

        public override int MaxAdditionalConferenceParticipants
        {
            get { return MaxAudioChannels - 1; }
        }

        public override bool SupportsVolumeControl { get => true; }

        /// <summary>
        /// Should an incoming ring be heard in more than one audio device?
        /// </summary>
        public bool RingBoth
        {
            get { return _ringBoth; }
            set
            {
                _ringBoth = value;
                SetRingVolumeOnAllRingers();

                SharedPrefs.Instance.SetSetting(RING_BOTH, _ringBoth.ToString());
            }
        }

        /// <summary>
        /// The offset volume (0-4) to use for the Interact ringtone, even if the device super volume is set
        /// to high. This affects both the ringer as well as the dialpad tones.
        /// </summary>
        public int RingVolume
        {
            get { return _ringOffsetVolume; }
            set
            {
                _ringOffsetVolume = value;

                SetRingVolumeOnAllRingers();
                SharedPrefs.Instance.SetSetting(RING_VOLUME, _ringOffsetVolume.ToString());
            }
        }

        /// <summary>
        /// Sets the ring volume on all ringing devices
        /// </summary>
        private void SetRingVolumeOnAllRingers()
        {
            WispDeviceType wdt = WispDeviceType.HandsetSpeaker;
            lock (_rsLock)
            {
                if (_ringers.ContainsKey(wdt))
                {
                    _ringers[wdt].SetVolume(_ringOffsetVolume);
                    if (_ringBoth)
                    {
                        wdt = WispDeviceType.OnBoardSpeaker;
                        if (_ringers.ContainsKey(wdt))
                        {
                            _ringers[wdt].SetVolume(_ringOffsetVolume);
                        }
                    }
                }
            }
        }

        //
        // Protected constructors
        //

        /// <summary>
        /// Construct a VergePhone object
        /// </summary>
        /// <param name="connection">The PCP connection used to transmit and receive events and commands</param>
        /// <param name="handset">The Verge phone "handset" logged in to the Fensatix Interact Server to use</param>
        public VergePhone(PCPConnection connection, Fensatix.Interact.Data.LoggedOnHandset handset)
            : base(connection, handset)
        {
            _lastHistoryTransactionId = -1;

            _wispDevices = new Dictionary<WispDeviceType, WispDeviceList> { { WispDeviceType.HandsetSpeaker, new WispDeviceList() }, { WispDeviceType.Headset, new WispDeviceList() }, { WispDeviceType.OnBoardSpeaker, new WispDeviceList() } };
            _knownDevs = new Dictionary<WispDeviceType, List<string>>() { { WispDeviceType.Headset, new List<string>() }, { WispDeviceType.OnBoardSpeaker, new List<string>() } };
            _rsLock = new object();
            _ringers = new Dictionary<WispDeviceType, RingtonePlayer>();

            SharedPrefs sp = SharedPrefs.Instance;

            _ringBoth = sp.GetBool(RING_BOTH, false);
            _ringOffsetVolume = sp.GetInt(RING_VOLUME, 0);

            ReadKnownAudioDevices();

            //
            // Register for messages of interest from the Volume Control
            //
            VolumeControl.VolumeChangedByInteract += OnVolumeChangedByInteract;
            VolumeControl.AudioPathChangedByInteract += OnAudioPathChangedByInteract;
            VolumeControl.WispSelectionChangedByInteract += OnWispSelectionChangedByInteract;

            //
            // Register for messages of interest from the Alert Control
            //
            AlertControl.AlertClearedByInteract += OnAlertClearedByInteract;
        }

        /// <summary>
        /// Protected default constructor.
        /// </summary>
        protected VergePhone() : base() { }

        #region Private Members

        int _lastHistoryTransactionId = -1;
        readonly Dictionary<WispDeviceType, WispDeviceList> _wispDevices = new Dictionary<WispDeviceType, WispDeviceList> { { WispDeviceType.HandsetSpeaker, new WispDeviceList() }, { WispDeviceType.Headset, new WispDeviceList() }, { WispDeviceType.OnBoardSpeaker, new WispDeviceList() } };
        readonly Dictionary<WispDeviceType, List<string>> _knownDevs = new Dictionary<WispDeviceType, List<string>>() { { WispDeviceType.Headset, new List<string>() }, { WispDeviceType.OnBoardSpeaker, new List<string>() } };
        object _rsLock = new object();
        private Dictionary<WispDeviceType, RingtonePlayer> _ringers = new Dictionary<WispDeviceType, RingtonePlayer>();
        BluetoothAppearance _bluetoothAppearance;
        bool _ringBoth;
        int _ringOffsetVolume;
        bool _alarmIsCurrentlyRinging;

        #endregion


        #region Protected Members

        /// <summary>
        /// Initializes the event action table with events that should be processed by this class.
        /// </summary>
        protected override void initializeEventActionTable()
        {
            base.initializeEventActionTable();

            //
            // Add any events interesting to this class here
            //
            eventActions.Add(typeof(CategoryDataResponseEvent), new Func<PCPEvent, bool>(ProcessGetCategoryDataRsp));
            eventActions.Add(typeof(CategoryDataChangedEvent), new Func<PCPEvent, bool>(ProcessCategoryDataChangedEvent));
            eventActions.Add(typeof(AudioDeviceStateEvent), new Func<PCPEvent, bool>(ProcessAudioDeviceStateRsp));
            eventActions.Add(typeof(EmergencyAlertEvent), new Func<PCPEvent, bool>(ProcessEmergencyAlertEvent));
            eventActions.Add(typeof(ReminderEvent), new Func<PCPEvent, bool>(ProcessReminderEvent));
        }

        /// <summary>
        /// Invoked by the Interact application when it wants the current state of the phone
        /// </summary>
        public override void RequestState()
        {
            base.RequestState();

            // Get the current device status from the phone
            RequestAudioDeviceData();
        }

        /// <summary>
        /// Asks the phone for its current audio device data
        /// </summary>
        private void RequestAudioDeviceData()
        {
            processCommand(new AudioControlCmd(AudioControlActivity.RequestData));
        }

        /// <summary>
        /// Send call history to the phone.
        /// </summary>
        public override void requestCallHistory()
        {
            Fensatix.Utility.Trace.Instance.TraceVerbose("[VergePhone]Requesting Call History");
            var cmd = new GetCategoryDataCmd(CategoryDataType.CallHistory);
            processCommand(cmd);
        }

        private bool ProcessGetCategoryDataRsp(PCPEvent ev)
        {	// Call history update
            var returnVal = false;
            var json = ev as CategoryDataResponseEvent;
            if (json?.Category == CategoryDataType.CallHistory)
            {
                return ProcessCallHistoryResponse(json);
            }
            return returnVal;
        }

        private bool ProcessCallHistoryResponse(CategoryDataResponseEvent rsp)
        {   // A response to a new request replaces the history already shown
            if (_lastHistoryTransactionId != rsp.TransactionID)
            {
                OnCallHistoryClear();
                _lastHistoryTransactionId = rsp.TransactionID;
            }
            return ProcessCallHistoryEvent(GetDetailedCallHistoryFromJson(rsp.JsonData), CategoryDataChangedEvent.CategoryAction.Update);
        }
        
        private bool ProcessCategoryDataChangedEvent(PCPEvent ev)
        {   // Handset category data has changed
            var returnVal = false;
            var json = ev as CategoryDataChangedEvent;
            if (json?.Category == CategoryDataChangedEvent.CategoryType.CallHistory)
            {   // Call history update
                returnVal = ProcessCallHistoryEvent(GetDetailedCallHistoryFromJson(json.JsonData), json.Action);
            }
            return returnVal;
        }

        private bool ProcessCallHistoryEvent(IEnumerable<DetailedCallHistoryJson> json, CategoryDataChangedEvent.CategoryAction action)
        {   // Process the Call History event
            try
            {
                ContactInfoUpdate(
                    json.Select(d => new HistoriedCall(d)).ToList(),
                    callsWithContactInfo => OnCallHistoryUpdate(callsWithContactInfo, action));
            }
            catch (Exception ex)
            {
                Trace.Instance.TraceError(ex);
            }
            return true;
        }

        private static List<DetailedCallHistoryJson> GetDetailedCallHistoryFromJson(string jsonStr)
        {
            try
            {
                if (jsonStr.Length == 0)
                {
                    Trace.Instance.TraceVerbose("Returning empty call history");
                    return new List<DetailedCallHistoryJson>();
                }

                Trace.Instance.TraceVerbose("Call history json=" + jsonStr);

                var jsonStream = new MemoryStream(CharacterEncoder.GetBytes(jsonStr));

                var hist = (List<DetailedCallHistoryJson>)new DataContractJsonSerializer(typeof(List<DetailedCallHistoryJson>)).ReadObject(jsonStream);
                Trace.Instance.TraceVerbose(string.Format("Returning call history with {0} elements", hist.Count));
                return hist;
            }
            catch (Exception ex)
            {
                Trace.Instance.TraceError(ex);
                return new List<DetailedCallHistoryJson>();
            }
        }

        /// <summary>
        /// Causes the parameterized call to be parked on the handset from its active call or held state.
        /// This differs from the base implementation because the "Park" command doesn't take a destination.
        /// </summary>
        /// <param name="call">Call to transfer and park</param>
        /// <param name="destination">Destination to which to park the call</param>
        public override void Park(Call call, string destination = null)
        {
            SendParkCommand(call, destination);
        }
        
        /// <summary>
        /// Setups the call history information for this handset device type
        /// </summary>
        protected override void setupCallHistory(Call call, string uniqueID)
        {
            if (!string.IsNullOrEmpty(uniqueID))
            {
                bool? recordingAvailable = call.HasRecordingFile;
            }
        }

        /// <summary>
        /// Configures the phone and bluetooth appearances.  This class overrides this method to track bluetooth device
        /// status and to configure an Appearance associated with a Verge handset connected via bluetooth.
        /// </summary>
        /// <returns>returns true if successful</returns>
        protected override bool configureAppearances()
        {
            //
            // If there is a previously configured Bluetooth appearance, unsubscribe from it's events and dereference it
            //
            if (_bluetoothAppearance != null)
            {
                _bluetoothAppearance.DeviceInfoChanged -= b_DeviceInfoChanged;
                _bluetoothAppearance.NewCall -= b_NewCall;
                _bluetoothAppearance.EndCall -= b_EndCall;
            }

            //
            // Get a new bluetooth appearance from the configuration object.  This may be empty, as well, if we are not
            // configured to support one.
            //
            _bluetoothAppearance = Configuration.BluetoothAppearance;

            //
            // If we were able to configure a Bluetooth appearance, subscribe to it's events
            //
            if (_bluetoothAppearance != null)
            {
                _bluetoothAppearance.DeviceInfoChanged += b_DeviceInfoChanged;
                _bluetoothAppearance.NewCall += b_NewCall;
                _bluetoothAppearance.EndCall += b_EndCall;
            }

            //
            // Then call the base method to finish configuring appearances
            //
            return base.configureAppearances();
        }

        /// <summary>
        /// Bluetooth device information update handler.  This is added to the wrapping VergePhone so that the necessary state updates that need to be
        /// made are accomplished
        /// </summary>
        /// <param name="s">Event initiator</param>
        /// <param name="e">Event description</param>
        private void b_DeviceInfoChanged(object s, EventArgs e)
        {
            RaiseAppearancesChangedEvent();
        }

        /// <summary>
        /// Processes new call requests from the bluetooth device
        /// </summary>
        /// <param name="sender">Event initiator</param>
        /// <param name="callInfo">Information about the call</param>
        private void b_NewCall(object sender, BluetoothCallInfo callInfo)
        {
            AddDetachedCall(callInfo);
        }

        /// <summary>
        /// Processes call-ended indications from the bluetooth device
        /// </summary>
        /// <param name="sender">Event initiator</param>
        /// <param name="e">Event description</param>
        private void b_EndCall(object sender, EventArgs e)
        {
            EndDetachedBluetoothCall();
        }

        /// <summary>
        /// Determines if the current appearance is the bluetooth appearance.
        /// </summary>
        /// <returns>true if the current appearance is the bluetooth appearance; false otherwise</returns>
        public override bool IsCurrentAppearanceBluetooth()
        {
            return (getAppearance() == _bluetoothAppearance);
        }
        
        protected override bool IsCallOnBluetoothAppearance(Call call)
        {
            return _bluetoothAppearance?.PfkIndex == call.PfkIndex;
        }

        /// <summary>
        /// Causes a conference call to be updated when it's been manipulated in some way.
        /// </summary>
        /// <param name="call">Conference call to update</param>
        /// <returns>Updated call information</returns>
        protected override Call UpdateConferenceState(Call call)
        {
            return ConferenceMgr.ConferenceCall;
        }

        #endregion

        #region Detached Call Public Members

        /// <summary>
        /// Adds a call attached to a bluetooth device without a corresponding extension
        /// </summary>
        /// <param name="callInfo">Information about the call to add</param>
        private void AddDetachedCall(BluetoothCallInfo callInfo)
        {
            if (_detachedCall != null) return;

            var cid = callInfo.CallerId;
            cid = cid == "Private Caller" ? string.Empty : cid;

            _detachedCall = AddDetachedBluetoothCall(cid);
            OnNewCall(_detachedCall);
        }

        /// <summary>
        /// Causes a detached bluetooth call to be ended by the bluetooth appearance
        /// </summary>
        protected override void EndDetachedBluetoothCall()
        {
            if (_detachedCall == null) return;
            RemoveDetachedBluetoothCall();
            _detachedCall = null;
        }

        /// <summary>
        /// Causes a bluetooth appearance device to be associated with this handset
        /// </summary>
        public override void AttachBluetoothCall()
        {
            EndDetachedBluetoothCall();
            _bluetoothAppearance.AttachCall();
        }
        #endregion
        #region Detached Call Private Members

        /// <summary>
        /// The detached call is a call received by the bluetooth appearance that doesn't correspond
        /// to any extension.
        /// </summary>
        Call _detachedCall;
        
        #endregion

        private bool ProcessAudioDeviceStateRsp(PCPEvent ev)
        {
            // If we decide this event should never be unsolicited, we will want to change the bool to false.
            var processed = true;
            var cadsRsp = ev as AudioDeviceStateEvent;
            var CAD = AudioDeviceState.Off;
            if (cadsRsp != null)
            {
                if (cadsRsp.VolumeChangeDevice != AudioDevice.Unknown)
                {
                    VolumeControl.ChangeVolumeFromPhone(cadsRsp.VolumeChangeDevice, cadsRsp.Volume, cadsRsp.DefaultAudioPath);
                }
                else if (!string.IsNullOrEmpty(cadsRsp.DevicePresenceJson))
                {
                    VolumeControl.SetDataFromPhone(_getAudioEvents(cadsRsp.DevicePresenceJson), cadsRsp.DefaultAudioPath);
                }
                else
                {   // This is an audio path response as well as a response to RequestData
                    VolumeControl.SetAudioPathFromPhone(cadsRsp.DefaultAudioPath);
                }

                //
                // Find the device types (usually two) and send their info
                //
                if (!string.IsNullOrEmpty(cadsRsp.WispDevicesJson))
                {
                    var wdevlst = _getWispDeviceList(cadsRsp.WispDevicesJson);
                    
                    foreach (var wisp in wdevlst)
                    {
                        var wlist = wisp;

                        WispDeviceType wtype = WispDeviceType.Unknown;
                        if (wlist.DevType.Equals(WispDeviceTypeNames.Headset))
                        {
                            wtype = WispDeviceType.Headset;
                        }
                        else if (wlist.DevType.Equals(WispDeviceTypeNames.OnBoardSpeaker))
                        {
                            wtype = WispDeviceType.OnBoardSpeaker;
                        }
                        else if (wlist.DevType.Equals(WispDeviceTypeNames.HandsetSpeaker))
                        {
                            wtype = WispDeviceType.HandsetSpeaker;
                        }

                        _wispDevices[wtype] = wlist;
                       
                        var devlist = _wispDevices[wtype].DevList;

                        if (devlist.Count > Constants.AUDIO_PATH_MAX_DEVICES_IN_LIST)
                        {   // The list has too many extraneous items, cut them off the end
                            devlist.RemoveAt(devlist.Count - 1);
                        }
                        else if (wtype == WispDeviceType.HandsetSpeaker)
                        {
                            CAD = AudioDeviceState.HandsetSpeakerEnabled;
                        }
                        else if (wtype == WispDeviceType.OnBoardSpeaker)
                        {
                            CAD = AudioDeviceState.SpeakerphoneSpeakerEnabled;
                        }

                        // change device names to UUIDs
                        for (int i = 0; i < devlist.Count; i++)
                        {
                            devlist[i] = StripFreendlyName(devlist[i]);
                            SeedKnownDevice(wtype, devlist[i]);
                        }

                        _wispDevices[wtype].Selected = StripFreendlyName(_wispDevices[wtype].Selected);
                    }

                    VolumeControl.SetWispDeviceListFromPhone(_wispDevices);
                }


                if (IsSoftphone)
                {
                    CurrentAudioDeviceState = CAD;
                    AudioDeviceStateUpdate?.Invoke(this, CurrentAudioDeviceState);
                    HaveAudioDevices = true;

                    //
                    // If anything was queued because we didn't know audio device status, process it.
                    //
                    ProcessQueueStatusUpdates();
                }
            }

            return processed;
        }

        protected override bool isCommandAllowed(PCPCommand command)
        {
            if (!base.isCommandAllowed(command))
                return false;

            if (command == null)
                return false;

            if (IsSoftphone)
            {
                if ((CurrentAudioDeviceState != AudioDeviceState.Off) &&
                      ((command is DialCommand2) ||
                     (command is CallStateCommand2) ||
                     (command is EndCallCmd) ||
                     (command is DialCommand))
                     )
                {
                    AudioDeviceStateUpdate?.Invoke(this, CurrentAudioDeviceState);

                    return true;
                }
            }

            return true;
        }

        internal void LogActiveAudioDevices()
        {
            //See what analytics I've collected
            var phoneAnalytics = AnalyticsFactory.CreatePhoneSystemAnalytics();
            //Log what the user has selected for the audio devices prior to the phone manager starting up

            foreach (WispDeviceType wdt in _knownDevs.Keys)
            {
                string selected = _wispDevices[wdt].Selected;
                selected = ConvertNoneDevice(selected);
                phoneAnalytics.LogActiveAudioDevice(GetAnalyticsActiveEnumName(wdt), selected);
            }
        }

        private void SeedKnownDevice(WispDeviceType wtype, string devlist)
        {
            // Container should be exclusively headsets or conference phones
            if (wtype == WispDeviceType.HandsetSpeaker)
                return;

            var convertedName = ConvertNoneDevice(devlist);
            var list = _knownDevs[wtype];

            if (list.Contains(convertedName))
                return;
                
            list.Add(convertedName);
            Trace.Instance.TraceVerbose("[analytics]: Seeded " + convertedName + " into default device list");

            //Log what the user has selected for the audio devices prior to the phone manager starting up
            AnalyticsFactory.CreatePhoneSystemAnalytics().LogKnownAudioDevice(GetSettingEnumName(wtype), convertedName);
            SaveKnownAudioDevices();
        }

        static string ConvertNoneDevice(string dev)
        {
            if (dev == null)
                dev = Constants.NO_AUDIO_DEVICE_UUID;
            else if (dev.Length == 0)
                dev = Constants.NO_AUDIO_DEVICE_UUID;
            else if (dev.Equals("Fensatix None"))
                dev = Constants.NO_AUDIO_DEVICE_UUID;
            
            return dev;
        }

        void SaveKnownAudioDevices()
        {
            var settings = SharedPrefs.Instance;

            foreach (WispDeviceType wdt in _knownDevs.Keys)
            {
                var devicesStr = "";

                foreach (var dev in _knownDevs[wdt])
                {
                    if(!string.IsNullOrEmpty(devicesStr))
                        devicesStr += ",";
                    devicesStr += dev;
                }
                
                settings.SetSetting(GetSettingEnumName(wdt), devicesStr);
            }

            SaveSettings();
        }

        static string GetAnalyticsActiveEnumName(WispDeviceType wdt)
        {
            return string.Format("Active{0}", wdt);
        }
        static string GetSettingEnumName(WispDeviceType wdt)
        {
            return string.Format("KnownAudioDevices{0}", wdt);
        }

        void ReadKnownAudioDevices()
        { var settings = SharedPrefs.Instance;

            foreach (WispDeviceType wdt in _knownDevs.Keys)
            {
                var knownDevs = _knownDevs[wdt];

                var list = settings.GetString(GetSettingEnumName(wdt));

                if (!string.IsNullOrEmpty(list))
                {
                    var split = list.Split(new[] { ',' });
                    for (int i = 0; i < split.Length; i++)
                    {
                        var wdev = split[i];
                        if (!string.IsNullOrEmpty(wdev))
                        {
                            knownDevs.Add(wdev);
                        }
                    }
                }
            }
        }

        string StripFreendlyName(string strName)
        {
            if (string.IsNullOrWhiteSpace(strName))
                return strName;

            int begIdx = strName.IndexOf(Constants.WDEV_UUID_DELIMITER);
            if (begIdx < 0)
                return strName;

            var endIdx = begIdx + Constants.WDEV_UUID_DELIMITER.Length;
            var str = strName.Substring(endIdx);
            int uuidEnd = str.IndexOf(Constants.WDEV_LEGACY_UUID_DELIMITER);
            if (uuidEnd > 0)
            {
                // Redmond USB hardware Fix:  ".usb:" delimiter denotes a
                // USB device that disconnects and reconnects with a suffix
                // of "2", "3", etc... (to appear as a different device).
                // Ignore the suffix!
                str = str.Substring(0, uuidEnd);
            }

            return str;
        }

        /// <summary>
        /// Gets the list of possible audio events from the device json data
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        private List<AudioEventJson> _getAudioEvents(string jsonStr)
        {
            try
            {
                Trace.Instance.TraceVerbose(jsonStr);

                var jsonStream = new System.IO.MemoryStream(CharacterEncoder.GetBytes(jsonStr));

                return (List<AudioEventJson>)new DataContractJsonSerializer(typeof(List<AudioEventJson>)).ReadObject(jsonStream);
            }
            catch (Exception ex)
            {
                Trace.Instance.TraceError(ex);

                return new List<AudioEventJson>();
            }
        }

        /// <summary>
        /// Gets the wisp device lists from the device json data
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        private List<WispDeviceList> _getWispDeviceList(string jsonStr)
        {
            try
            {
                Trace.Instance.TraceVerbose(jsonStr);

                var jsonStream = new System.IO.MemoryStream(CharacterEncoder.GetBytes(jsonStr));

                return (List<WispDeviceList>)new DataContractJsonSerializer(typeof(List<WispDeviceList>)).ReadObject(jsonStream);
            }
            catch (Exception ex)
            {
                Trace.Instance.TraceError(ex);

                return new List<WispDeviceList>();
            }
        }

        #region Event handlers from Volume Control
        /// <summary>
        /// Event handler invoked by the Volume Control to update the volume
        /// </summary>
        /// <param name="s">Event initiator</param>
        /// <param name="d">Device whose volume to change</param>
        private void OnVolumeChangedByInteract(object s, AudioDevice d)
        {
            processCommand(new AudioControlCmd(AudioControlActivity.ChangeVolume) { Device = d, Volume = VolumeControl.Volumes[d].Volume });
        }
        /// <summary>
        /// Event handler invoked by the Volume Control to change the audio path preference
        /// </summary>
        /// <param name="s">Event initiator</param>
        /// <param name="d">The device to use for audio</param>
        private void OnAudioPathChangedByInteract(object s, AudioDevice d)
        {
            processCommand(new AudioControlCmd(AudioControlActivity.ChangeAudioPath) { Device = d });
        }

        /// <summary>
        /// Event handler invoked by VolumeControl to inform us we should 
        /// change the selected wisp device of the given type
        /// </summary>
        /// <param name="s">Event initiator</param>
        /// <param name="wdt">The type of audio device to change</param>
        private void OnWispSelectionChangedByInteract(object s, WispDeviceType wdt)
        {
            var wisp = VolumeControl.WispDevices[wdt];
            int index = wisp.DevList.IndexOf(wisp.Selected);
            processCommand(new AudioControlCmd(AudioControlActivity.ChangeWispDeviceSelection) { DeviceType = wdt, DeviceSelectionIndex = index });
        }
        #endregion

        /// <summary>
        /// Process any Alert.
        /// </summary>
        /// <param name="ev">PCP event to be processed</param>
        private bool ProcessEmergencyAlertEvent(PCPEvent ev)
        {
            var emergAlert = ev as EmergencyAlertEvent;
            if (emergAlert != null)
            {
                AlertControl.SetAlertInfo(emergAlert.AlertInfo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Process any Calendar Reminder
        /// </summary>
        /// <param name="ev">PCP event to be processed</param>
        private bool ProcessReminderEvent(PCPEvent ev)
        {
            var reminderEvent = ev as ReminderEvent;
            if (reminderEvent != null)
            {
                OnReminderEventReceived(reminderEvent);
                return true;
            }
            return false;
        }

        #region Event Handlers from Alert Control

        private void OnAlertClearedByInteract(object sender, int latestClearEventId)
        {
            processCommand(new PfIndexPcpCmd(latestClearEventId));
        }

        #endregion Event Handlers from Alert Control
        #region Ringing Control

        public string getSelectedDeviceNameByType(WispDeviceType wdt)
        {
            return _wispDevices[wdt].Selected;
        }

        /// <summary>
        /// Starts ringing the indicated wisp device.  If the device is already ringing, does nothing.
        /// </summary>
        /// <param name="wdt">The wisp device type to begin ringing</param>
        /// <param name="numLoops">The number of times to ring before calling the completion handler</param>
        /// <param name="ringtoneName">The actual ringtone to ring on the ringing device</param>
        /// <param name="onStopped">An event handler invoked each time a ringtone stops playing</param>
        public void StartRinging(WispDeviceType wdt, 
            int numLoops, 
            RingtoneName ringtoneName, 
            EventHandler<StoppedEventArgs> onStopped)
        {
            StartRinging(wdt, numLoops, ringtoneName, onStopped, false);
        }

        /// <summary>
        /// Starts ringing the indicated wisp device.  If the device is already ringing, does nothing.
        /// </summary>
        /// <param name="wdt">The wisp device type to begin ringing</param>
        /// <param name="numLoops">The number of times to ring before calling the completion handler</param>
        /// <param name="rn">The actual ringtone to ring on the ringing device</param>
        /// <param name="completionHandler">An event handler invoked each time a ringtone stops playing</param>
        /// <param name="recurse">Indicates that the ringer is recursing to ring multiple devices</param>
        private void StartRinging(WispDeviceType wdt, 
            int numLoops, 
            RingtoneName rn, 
            EventHandler<StoppedEventArgs> completionHandler, 
            bool recurse)
        {
            Trace.Instance.TraceInformation(string.Format("[VergePhone]Start Ringing with ringType={0}", rn), new object[] { });

            //Immediately close any standing recording ringers
            StopAllRecordingRingers();

            lock (_rsLock)
                if (_ringers.ContainsKey(wdt))
                    return;

            var ringerDeviceName = getSelectedDeviceNameByType(wdt);
            if (string.IsNullOrEmpty(ringerDeviceName))
                return;

            var offsetVol = ((int)wdt == (int)WispDeviceType.HandsetSpeaker) || recurse ? _ringOffsetVolume : (int)global::Fensatix.Interact.Phone.RingVolume.Muted;
            var ringer = new RingtonePlayer(ringerDeviceName, numLoops, offsetVol, rn, completionHandler);
            if (ringer.Valid)
            {
                if (rn != RingtoneName.PhoneRecordTone)
                {
                    lock (_rsLock)
                        _ringers.Add(wdt, ringer);
                }
                else
                {
                    _recordingRinger = ringer;
                }
                ringer.Play();
            }

            if (RingBoth && ((int)wdt == (int)WispDeviceType.OnBoardSpeaker))
            {
                StartRinging(WispDeviceType.HandsetSpeaker, numLoops, rn, completionHandler, true);
            }
        }

        /// <summary>
        /// Start playing a dialpad tone on the specified (or default if none specified) audio device.  If no ringer device is selected, does not play a sound.
        /// </summary>
        /// <param name="wdt">The device type to begin playing on (or default if none specified)</param>
        /// <param name="ringtoneName">The ringtone to play</param>
        public void PlayDialpadTone(WispDeviceType wdt, RingtoneName ringtoneName)
        {
            Trace.Instance.TraceInformation(string.Format("[VergePhone]Play dialpad tone with ringtoneName={0}", ringtoneName), new object[] { });

            var ringerDeviceName = getSelectedDeviceNameByType(wdt);
            if (string.IsNullOrEmpty(ringerDeviceName))
                return;

            var offsetVol = ((int)wdt == (int)WispDeviceType.HandsetSpeaker) ? _ringOffsetVolume : (int)global::Fensatix.Interact.Phone.RingVolume.Muted;
            var ringer = new RingtonePlayer(ringerDeviceName, 1, offsetVol, ringtoneName, null);
            
            if (ringer.Valid)
            {
                ringer.Play();
            }
        }

        /// <summary>
        /// Stops all ringing on all selectable ringer devices, then re-evaluates the recording ringer.
        /// </summary>
        public void StopAllRinging()
        {
            lock (_rsLock)
            {
                foreach (WispDeviceType wisp in _ringers.Keys)
                {
                    if (_ringers.ContainsKey(wisp))
                    {
                        _ringers[wisp].Stop();
                    }
                }

                _ringers.Clear();
            }

            HandleRecordingRinger();
        }

        public void SaveSettings()
        {
            SharedPrefs.Instance.SaveSettings();
        }

        #endregion Ringing Control

        #region "ResponseGroup" functionality

        /// <summary>
        /// Verge implementation of the base class method also triggers a visual alarm
        /// </summary>
        /// <param name="newAlarmState"></param>
        public override void HandleAlarmStateChange(bool newAlarmState)
        {
            base.HandleAlarmStateChange(newAlarmState);

            if (newAlarmState == _alarmIsCurrentlyRinging)
                return;

            _alarmIsCurrentlyRinging = newAlarmState;
            HandleRecordingRinger();
        }

        internal void MuteAllDevices()
        {
            MuteDevice(WispDeviceType.Headset);
            MuteDevice(WispDeviceType.OnBoardSpeaker);
        }

        internal void MuteDevice(WispDeviceType wdt)
        {
            string nameSelectedDevice = getSelectedDeviceNameByType(wdt);

            if (string.IsNullOrEmpty(nameSelectedDevice))
            {
                Trace.Instance.TraceVerbose("[VergePhone] No selected wisp device detected for " + nameSelectedDevice + ".  Blocking force mute.");
                return;
            }

            var wave = wdt == WispDeviceType.Headset ? RingtonePlayer.getCaptureDeviceByName(nameSelectedDevice) : RingtonePlayer.getDeviceByName(nameSelectedDevice);
            if (wave == null)
            {
                Trace.Instance.TraceVerbose("[VergePhone] Did not find " + nameSelectedDevice + ".  Abandoning unmute.");
                return;
            }

            bool isUserMuted = wave.AudioEndpointVolume.Mute;
            wave.AudioEndpointVolume.Mute = false;

            Trace.Instance.TraceVerbose(string.Format("[VergePhone]Forced wave \"{0}\" muted={1} from {2}",
                nameSelectedDevice, isUserMuted, wave.AudioEndpointVolume.MasterVolumeLevelScalar));
        }

        void HandleRecordingRinger()
        {
            bool haveRingerAlready = _recordingRinger != null;
            bool shouldWeMakeARingerNow = _alarmIsCurrentlyRinging ? _ringers.Count == 0 : false;

            Trace.Instance.TraceInformation(string.Format("[VergePhone]HandleRecordingRinger currently={0}  have={1}  num={2}  shouldMake={3}",
                _alarmIsCurrentlyRinging, haveRingerAlready, _ringers.Count, shouldWeMakeARingerNow), new object[] { });

            WispDeviceType wdt = WispDeviceType.HandsetSpeaker;

            if (shouldWeMakeARingerNow && !haveRingerAlready)
            {   // Start a new ringer...
                int loops = 125;
                StartRinging(wdt, loops, RingtoneName.PhoneRecordTone, null);
            }
            else if (!shouldWeMakeARingerNow && haveRingerAlready)
            {   // Clear an existing ringer...
                StopAllRecordingRingers();
            }
        }

        void StopAllRecordingRingers()
        {
            if (_recordingRinger == null)
                return;

            Trace.Instance.TraceInformation("[VergePhone]Stop All Recording Ringers", new object[] { });
            _recordingRinger.Stop();
            _recordingRinger = null;
        }

        #endregion

        #region Ringtone Player
        RingtonePlayer _recordingRinger = null;
        #endregion Ringtone Player
    }
}
