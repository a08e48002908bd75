using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fensatix.Interact;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using App;
using Fensatix.Interact.UI;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Represents a Call (line conversation).
    ///  A Call object is represented visually as a LineView object
    /// </summary>
    public partial class CallImpl : BaseCall, Call, ParkedEntity
    {
        #region Flags

        private const uint CALL_OFFHOOKSAMELINE_FLAG = 0x0001;
        private const uint CALL_INCONFERENCE_FLAG = 0x0002;
        private const uint CALL_IWSPARKED_FLAG = 0x0010;
        private const uint CALL_IGNOREDBYUSER_FLAG = 0x0020;
        private const uint CALL_LEFTCONFERENCE_FLAG = 0x0200;
        #endregion
        #region CallBacks

        private CallUpdateHandler callStateChange;
        public event CallUpdateHandler StateChange
        {
            add
            {
                // Delegates are immutable, so the combined delegate is built from a snapshot of
                // the field. It is published only if no other thread replaced the field in the
                // meantime; otherwise the loop retries with the newer value. All five events here
                // use the same lock-free pattern.
                CallUpdateHandler newStateChange, oldStateChange;
                do
                {
                    oldStateChange = callStateChange;
                    newStateChange = (CallUpdateHandler)System.Delegate.Combine(oldStateChange, value);
                }
                while (System.Threading.Interlocked.CompareExchange<CallUpdateHandler>(ref callStateChange, newStateChange, oldStateChange) != oldStateChange);
            }
            remove
            {
                // Removal retries the same way. Removing a handler that was never added leaves the
                // field unchanged.
                CallUpdateHandler newStateChange, oldStateChange;
                do
                {
                    oldStateChange = callStateChange;
                    newStateChange = (CallUpdateHandler)System.Delegate.Remove(oldStateChange, value);
                }
                while (System.Threading.Interlocked.CompareExchange<CallUpdateHandler>(ref callStateChange, newStateChange, oldStateChange) != oldStateChange);
            }
        }

        private CallUpdateHandler onCallFlagsUpdate;
        public event CallUpdateHandler CallFlagsUpdate
        {
            add
            {
                CallUpdateHandler newUpdate, oldUpdate;
                do
                {
                    oldUpdate = onCallFlagsUpdate;
                    newUpdate = (CallUpdateHandler)System.Delegate.Combine(oldUpdate, value);
                }
                while (System.Threading.Interlocked.CompareExchange<CallUpdateHandler>(ref onCallFlagsUpdate, newUpdate, oldUpdate) != oldUpdate);
            }
            remove
            {
                CallUpdateHandler newUpdate, oldUpdate;
                do
                {
                    oldUpdate = onCallFlagsUpdate;
                    newUpdate = (CallUpdateHandler)System.Delegate.Remove(oldUpdate, value);
                }
                while (System.Threading.Interlocked.CompareExchange<CallUpdateHandler>(ref onCallFlagsUpdate, newUpdate, oldUpdate) != oldUpdate);
            }
        }

        private CallUpdateHandler onCallUpdate;
        public event CallUpdateHandler CallUpdate
        {
            add
            {
                CallUpdateHandler newUpdate, oldUpdate;
                do
                {
                    oldUpdate = onCallUpdate;
                    newUpdate = (CallUpdateHandler)System.Delegate.Combine(oldUpdate, value);
                }
                while (System.Threading.Interlocked.CompareExchange<CallUpdateHandler>(ref onCallUpdate, newUpdate, oldUpdate) != oldUpdate);
            }
            remove
            {
                CallUpdateHandler newUpdate, oldUpdate;
                do
                {
                    oldUpdate = onCallUpdate;
                    newUpdate = (CallUpdateHandler)System.Delegate.Remove(oldUpdate, value);
                }
                while (System.Threading.Interlocked.CompareExchange<CallUpdateHandler>(ref onCallUpdate, newUpdate, oldUpdate) != oldUpdate);
            }
        }

        private CallUpdateHandler onCallEndUpdate;
        public event CallUpdateHandler CallEndUpdate
        {
            add
            {
                CallUpdateHandler newUpdate, oldUpdate;
                do
                {
                    oldUpdate = onCallEndUpdate;
                    newUpdate = (CallUpdateHandler)System.Delegate.Combine(oldUpdate, value);
                }
                while (System.Threading.Interlocked.CompareExchange<CallUpdateHandler>(ref onCallEndUpdate, newUpdate, oldUpdate) != oldUpdate);
            }
            remove
            {
                CallUpdateHandler newUpdate, oldUpdate;
                do
                {
                    oldUpdate = onCallEndUpdate;
                    newUpdate = (CallUpdateHandler)System.Delegate.Remove(oldUpdate, value);
                }
                while (System.Threading.Interlocked.CompareExchange<CallUpdateHandler>(ref onCallEndUpdate, newUpdate, oldUpdate) != oldUpdate);
            }
        }

        private CallUpdateHandler onInfoChanged;
        public event CallUpdateHandler InfoChanged
        {
            add
            {
                CallUpdateHandler newUpdate, oldUpdate;
                do
                {
                    oldUpdate = onInfoChanged;
                    newUpdate = (CallUpdateHandler)System.Delegate.Combine(oldUpdate, value);
                }
                while (System.Threading.Interlocked.CompareExchange<CallUpdateHandler>(ref onInfoChanged, newUpdate, oldUpdate) != oldUpdate);
            }
            remove
            {
                CallUpdateHandler newUpdate, oldUpdate;
                do
                {
                    oldUpdate = onInfoChanged;
                    newUpdate = (CallUpdateHandler)System.Delegate.Remove(oldUpdate, value);
                }
                while (System.Threading.Interlocked.CompareExchange<CallUpdateHandler>(ref onInfoChanged, newUpdate, oldUpdate) != oldUpdate);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The name of the contact associated with this line, if any
        /// </summary>
        public override string ContactName
        {
            set
            {
                base.ContactName = value;
                // Fires CallUpdate on every assignment, even when the name is unchanged.
                this.callUpdated();
            }
        }

        public string ContactUid { get; set;}

        public bool HasContactUid
        {
            // An empty uid counts as no uid.
            get { return !string.IsNullOrEmpty(this.ContactUid); }
        }

        private bool dropOutOfMe = false;
        public bool DropMeOut
        {
            get { return dropOutOfMe; }
            set { dropOutOfMe = value; }
        }

        public uint Flags { get; set; }

        private string parkingOrbitExtension = null;
        public string ParkingOrbitExtension
        {
            get { return parkingOrbitExtension; }
            set
            {
                parkingOrbitExtension = value;
                // Fires CallUpdate on every assignment, even when the extension is unchanged.
                this.callUpdated();
            }
        }

        public string ParkingOrbitMultisiteId { get; set; }

        public bool ParkedForExtensionByLegacyPhone { get; set; }

        public string ParkedForExtension { get; private set; }

        public bool ParkedByMe { get; private set; }
        public string ParkedForName { get; private set; }

        public string DNISName { get; set; }

        public string DNISNum { get; set; }

        public bool Outbound { get; set; }

        public bool IsInbound => !Outbound;

        public bool WasAnswered { get; set; }

        public bool WasCheckNumber { get; set; }

        public bool ShouldHistory { get; set; }

        public bool UsesPFK { get; set; }

        public bool UsingIntercom { get; set; }

        public bool CanRecord
        {
            // While a recording is running this stays true, even if the phone no longer reports
            // that it can record.
            get
            {
                if (IsRecording)
                {
                    return true;
                }

                if (!Phone.CanRecord)
                {
                    return false;
                }
                return true;
            }
        }

        public int RecordPort { get; set; }

        public bool CanConference
        {
            get
            {
                return Phone.IsChannelAvailable(this);
            }
        }

        public virtual bool InConference
        {
            get 
            {
                return Phone.IsInConference2(this);
            }
        }

        public bool CanDropOutOfConference
        {
            get
            {
                // BLFs cannot drop themselves out of conferences
                if (Phone.IsConferenceParticipant(this, (int)ConferenceOp.DROP_OUT))
                    return (Phone.PhoneType == PhoneType.PHONE_TYPE_LINEMODE);
                return true;    // but they can drop other people out
            }
        }

        public bool TransferInProgress
        {
            get { return TransferCall != null; }
        }

        private CallCmdIndex transferType;
        public CallCmdIndex TransferType
        {
            get { return transferType; }
            set { transferType = value; }
        }

        public bool TransferPending
        {
            get
            {
                return (TransferType == CallCmdIndex.CCI_INITXFR);
            }
            set
            {
                // Setting true has no effect. A transfer is started through SetXferState or
                // SetTransferAgain.
                if (value == false)
                {
                    TransferType = CallCmdIndex.CCI_NONE;
                }
            }
        }

        private Call transferCall = null;
        public Call TransferCall
        {
            get { return transferCall; }
            set { transferCall = value; }
        }

        public int PfkIndex
        {
            get;
            set;
        }

        private int ringTypeFromPhone;

        public int QueueIndex
        {
            get;
            set;
        }

        public int RingType
        {
            get;
            set;
        }

        public bool IsBluetoooth { get; set; }

        public override bool CanTransfer
        {
            get
            {
                // can't transfer a call that's in a conference until it's been removed from the conference
                if (InConference)
                    return false;
                // Bluetooth calls can never be transferred.
                return !IsBluetoooth;
            }
        }

        public string BluetoothDeviceName
        {
            get { return Phone.BluetoothDeviceName; }
        }

        public bool CanSpeedDial
        {
            get
            {
                bool canSpeedDial = false;
                // Only active, alerting, dialing or held calls can speed dial, and not while a
                // transfer is being initiated.
                switch (State.EffectiveState)
                {
                    case CallState.State.STATE_ACTIVE:
                    case CallState.State.STATE_ALERTING:
                    case CallState.State.STATE_DIALING:
                    case CallState.State.STATE_HELD:
                        {
                            canSpeedDial = true;
                        }
                        break;
                }

                if (canSpeedDial)
                {
                    return !TransferPending;
                }
                return false;
            }
        }

        public bool IsDialing
        {
            get { return (State.EffectiveState == CallState.State.STATE_DIALING); }
        }

        public bool CanSendUnansweredToVm
        {
            get
            {
                return IsCallAppearance && Phone.CanSendUnansweredToVm;
            }
        }

        public System.Drawing.Image Image { get; set; }

        public bool IsSystem { get; set; }

        /// <summary>
        /// Gets or sets whether this call is a call appearance or not.
        /// </summary>
        public bool IsCallAppearance { get; set; }

        public bool IsParkedCallNotification { get; set; }

        public bool IgnoreFutureRinging { get; set; }

        public string AppearanceName { get; set; }

        private bool audioDevicesLogged;

        private bool hasReminder;

        private ThreadingTimerWrapper reminderTimer;
        /// <summary>
        /// 30000 ms is 30 seconds.
        /// </summary>
        private const int CALL_REMINDER_TIME_MS = 30000;

        #endregion

        #region Public Methods
        /// <summary>
        /// Constructor - Used to make a brand new call
        /// </summary>
        /// <param name="phone">The phone that this call is taking place on</param>
        public CallImpl(Phone phone)
            :this(new CallID(), phone)
        {
        }

        public CallImpl(CallID id, Phone phone)
            :base(id, phone)
        {
            ID = id;
            WasAnswered = false;
            WasCheckNumber = false;
            Outbound = false;
            TransferPending = false;

            // TransferPending = false has already set TransferType to CCI_NONE, so this call finds
            // no change and does not call Phone.SetState.
            this.SetXferState(CallCmdIndex.CCI_NONE);
        }

        /// <summary>
        /// Constructor - Used to make a call that is being reconstituded from a callevent
        /// </summary>
        /// <param name="callEvent">Call event containing information to construct a new call.</param>
        /// <param name="phone">The phone that this call is taking place on.</param>
        public CallImpl(CallEvent callEvent, Phone phone)
            :base(phone)
        {
            this.State = new CallState(CallState.State.STATE_UNKNOWN);
            this.copyFromIntelAE(callEvent);

            SetXferState(CallCmdIndex.CCI_NONE);
        }
        #endregion

        #region Public Event Handlers
        /// <summary>
        /// CallEvent handler for everything but state.
        /// </summary>
        /// <param name="updateEvent"></param>
        private void copyFromIntelAE(CallEvent updateEvent)
        {
            this.ID = updateEvent.UniqueID;
            this.Appearance = updateEvent.SAID;
            // Reset before dispatch; only the NewOutCallEvent branch and the event state in
            // NewInCallEvent2 set it again.
            this.Outbound = false;

            // NewInCallEvent2 and NewOutCallEvent are cast to NewInCallEvent, so they must be
            // tested before NewInCallEvent or the base branch would take them.
            if (updateEvent is NewInCallEvent2)
            {
                this.copyFromIntelAE(updateEvent as NewInCallEvent2);
            }
            else if (updateEvent is NewOutCallEvent)
            {
                this.copyFromIntelAE(updateEvent as NewOutCallEvent);
            }
            else if (updateEvent is NewInCallEvent)
            {
                this.copyFromIntelAE(updateEvent as NewInCallEvent);
            }
            else
            {
                // Any other event type yields a call that is already connected. PreviousState
                // holds the prior state, which is STATE_UNKNOWN when coming from the event
                // constructor.
                this.PreviousState = new CallState(this.State);
                this.State = new CallState(CallState.State.STATE_CONNECTED);
            }
        }

        /// <summary>
        /// Deferred initialization of call properties that relies on contents of event.
        /// </summary>
        /// <param name="newEvent"></param>
        private void copyFromIntelAE(NewInCallEvent2 newEvent)
        {
            this.copyFromIntelAE((NewInCallEvent)newEvent);
            this.State = new CallState(CallState.State.STATE_INIT); // Sic: pre-ring call
            // Replaces the INIT state set just above, and by the base overload, with the state
            // carried by the event.
            this.State = newEvent.State;
            // Milliseconds are dropped from the event time.
            this.StartTime = Time.TruncateMilliseconds(newEvent.Time);
            this.OtherStateTime = Time.UtcNow;
            this.WasAnswered = false;
            this.Outbound = newEvent.OutboundCall;
            this.ShouldHistory = true;
            // Applied after State is taken from the event, so the decoded hold type and early
            // media land on that state object. Flags start at 0 on a fresh call, so an event with
            // no flags set changes nothing here.
            bool bFlagsChanged = this.updateCallFlags(newEvent.Flags);

            // No state transition runs fireLineChanged on this path, so the phone is told here
            // about a call that starts out dialing.
            if (this.State.EffectiveState == CallState.State.STATE_DIALING)
            {
                this.Phone.CallStartedDialing(this);
            }
        }

        /// <summary>
        /// Deferred initialization of call properties that relies on contents of event.
        /// </summary>
        /// <param name="newEvent"></param>
        private void copyFromIntelAE(NewOutCallEvent newEvent)
        {
            this.copyFromIntelAE((NewInCallEvent)newEvent);
            this.State = new CallState(CallState.State.STATE_INIT);
            this.Outbound = true;
            this.ContactUid = newEvent.ContactUid;
        }

        /// <summary>
        /// Deferred initialization of call properties that relies on contents of event.
        /// </summary>
        /// <param name="updateEvent"></param>
        private void copyFromIntelAE(NewInCallEvent updateEvent)
        {
            this.CIDName = updateEvent.CallerName;
            this.CIDNum = updateEvent.CallerNumber;
            // An empty DNIS name keeps any existing value. Every other field is copied even when
            // empty or null.
            if (!string.IsNullOrEmpty(updateEvent.DNISName))
                this.DNISName = updateEvent.DNISName;
            this.DNISNum = updateEvent.DNISNumber;
            this.UsesPFK = updateEvent.HasPFK;
            this.UsingIntercom = updateEvent.HasIntercom;
            this.State = new CallState(CallState.State.STATE_INIT);
            this.PfkIndex = updateEvent.PfkIndex;
            this.QueueIndex = updateEvent.QueueIndex;
            // Kept so setRingType can fall back to it again when the appearance changes later.
            this.ringTypeFromPhone = updateEvent.RingType;
            this.setRingType();
        }

        /// <summary>
        /// Precedence runs as follows. The configured ring type applies first. It is replaced by
        /// the appearance's RingType when the appearance is a RingAppearance whose RingType parses
        /// as an integer. If the result equals CallRingType.CONFIG, the phone's own ring type is
        /// used instead. For example, a RingType of "x" does not parse, so the configured value
        /// stands.
        /// </summary>
        private void setRingType()
        {
            var ringType = Configuration.Instance.RingAppearanceType;
            var appearance = default(Appearance);
            // If no appearance matches, appearance stays null and the configured value stands.
            if (Phone != null && Phone.Appearances != null)
                Phone.Appearances.TryGetValue(Appearance, out appearance);

            if (appearance != null && appearance is RingAppearance)
            {
                int owner;
                if (int.TryParse(((RingAppearance)appearance).RingType, out owner))
                {
                    ringType = owner;
                }
            }

            if (ringType == (int)CallRingType.CONFIG)
            {
                RingType = ringTypeFromPhone;
            }
            else
            {
                RingType = ringType;
            }
        }
        #endregion

        /// <summary>
        /// A command from the phone control panel is being sent.
        /// </summary>
        /// <param name="cmd">One of the CallCmdIndex commands.</param>
        public override void PhoneCmd(CallCmdIndex cmd)
        {
            // Commands not listed below are ignored.
            switch (cmd)
            {
                case CallCmdIndex.CCI_ANSWER:
                    Phone.Answer(this);
                    break;
                case CallCmdIndex.CCI_IGNORE:
                    Phone.Ignore(this);
                    break;
                case CallCmdIndex.CCI_INITXFR:
                    Phone.Transfer(this);
                    break;
                case CallCmdIndex.CCI_XFRDROP:
                    Phone.DropOutTransfer(this);
                    break;
                case CallCmdIndex.CCI_SENDTOVMAIL:
                    Phone.SendToVMail(this);
                    break;
                case CallCmdIndex.CCI_COMPLIN:
                    Phone.TransferToOther(this);
                    break;

                // Recording
                case CallCmdIndex.CCI_RECORD:
                case CallCmdIndex.CCI_STOPRECORD:
                case CallCmdIndex.CCI_PAUSERECORD:
                case CallCmdIndex.CCI_RESUMERECORD:
                    // note: a parameter of false says the command is coming from the UI
                    Phone.PerformRecordOperation(cmd, this, false);
                    break;

                // Call processing
                case CallCmdIndex.CCI_DROP:
                case CallCmdIndex.CCI_RELEASE:
                    Phone.Release(this);
                    break;
                case CallCmdIndex.CCI_RELEASEALLCONF:
                    Phone.ReleaseAllConferenceCalls();
                    break;
                case CallCmdIndex.CCI_MAKECALL:
                    Phone.SetState(cmd, this); // makecall doesn't need to change states.
                    break;
                case CallCmdIndex.CCI_HOLD:
                    Phone.Hold(this); // will use transferpending flag to choose exclusive hold
                    break;
                case CallCmdIndex.CCI_HOLDEXCL:
                    Phone.Hold(this, true);
                    break;
                case CallCmdIndex.CCI_RESUME:
                    Phone.Resume(this);
                    break;
                case CallCmdIndex.CCI_HOLDRECONNECT:
                    Phone.SendConferenceCommand(this);
                    break;
                case CallCmdIndex.CCI_PARK:
                    Phone.Park(this);
                    break;
                case CallCmdIndex.CCI_SENDTOUVMAIL:
                    Phone.SendUnansweredToVMail(this);
                    break;
                case CallCmdIndex.CCI_ATTACHBTCALL:
                    Phone.AttachBluetoothCall();
                    break;
                case CallCmdIndex.CCI_PARKED_RETRIEVE:
                    Phone.RetrieveParkedCall(this);
                    break;
            }
        }

        /// <summary>
        /// Returns true is this call is one that's a result of retrieving a parked call
        /// </summary>
        public bool IsParkedRetrieval()
        {
            return Phone.IsParkRetrieval(this);
        }

        /// <summary>
        /// Called to set the action (transfer, conference, chat) that will be configured
        /// when the destination phone answers
        /// </summary>
        /// <param name="cmdIndex"></param>
        public void SetXferState(CallCmdIndex cmdIndex)
        {
            // Repeating the current command is a no-op, so the phone is notified only on a change.
            // Without a Phone the type is still stored, but no one is notified.
            if (this.TransferType != cmdIndex)
            {
                this.TransferType = cmdIndex;

                if (Phone != null)
                {
                    Phone.SetState(cmdIndex, this);
                    this.callUpdated();
                }
            }
        }

        public void SetTransferCall(Call call)
        {
            // A null call is ignored; CancelTransfer is what clears the link.
            if (call != null)
            {
                this.TransferCall = call;
                this.Update();
            }
        }

        /// <summary>
        /// Trigger an update for a conference 
        /// call when it detects a DataChange in the contacts database
        /// </summary>
        public void UpdateConference()
        {
            this.OtherStateTime = DateTime.UtcNow;
            this.callUpdated();
        }

        /// <summary>
        /// Update this instance's state from the specified CallEvent
        /// </summary>
        /// <param name="callEvent">CallEvent object to update this instance from</param>
        /// <returns>True if any properties changed. False otherwise.</returns>
        public bool updateState(CallEvent callEvent)
        {
            bool bCallUpdated = false;
            CallStatusEvent stateEvent = callEvent as CallStatusEvent;

            // The snapshot is taken for every event, status or not. updateState(CallState)
            // compares against PreviousState, so PreviousState must equal the current state before
            // that call.
            this.PreviousState = new CallState(this.State);

            if (stateEvent != null)
            {
                Trace.Instance.TraceVerbose(string.Format("CallImp.UpdateState({0}, {1})", ID.Value, stateEvent.State.Value));
                // Flags go first because they write hold type and early media into the current
                // State, and the state update below copies those into the new state.
                bool flagsChanged = updateCallFlags(stateEvent.HoldFlags);

                if (flagsChanged)
                {
                    bCallUpdated = true;
                }
                Trace.Instance.TraceVerbose(
                    string.Format("Call ID={0}, State Announcement={1}, RecordPort={2}, Early Media={3}",
                        stateEvent.UniqueID.Value,
                        stateEvent.State.Value,
                        stateEvent.RecordPort,
                        this.State.EarlyMedia));
                // since this is a state event, update this instance's state state too.
                if (this.updateState(stateEvent.State, stateEvent.RecordPort))
                {
                    bCallUpdated = true;
                }

                // if there was a change, cause awakening update event to be fired
                if (bCallUpdated)
                {
                    this.callUpdated();
                }
            }

            return bCallUpdated;
        }


        /// <summary>
        /// Update contact information on the associated with this call
        /// </summary>
        /// <param name="info"></param>
        public void UpdateContactInfo(MatchedContactInfo info)
        {
            // An empty name leaves the current contact name in place. The image is replaced even
            // with null.
            if (!string.IsNullOrEmpty(info.Name))
            {
                ContactName = info.Name;
            }
            this.Image = info.SmallImage;
            // InfoChanged fires before IsSystem is updated, so handlers still see the previous
            // IsSystem value.
            if (onInfoChanged != null)
                onInfoChanged(this, this);
            this.IsSystem = info.IsSystemContact;
        }

        public void SetParkedForInfo(ParkingOrbit orbit)
        {
            this.ParkedForExtension = orbit.ParkedForExtension;
            this.ParkedForName = orbit.ParkedForName;
            // The phone decides ParkedByMe from the parker's BLF id, and StartTime becomes the
            // orbit's time.
            this.ParkedByMe = this.Phone.IsMyBlfId(orbit.ParkedBy.ID);
            this.StartTime = orbit.Time;
            this.callUpdated();
        }

        /// <summary>
        /// Trigger an update for a calling displaying 
        /// this call
        /// </summary>
        public void Update()
        {
            callUpdated();
        }

        /// <summary>
        /// Update this instance's state from the specified updateEvent of type CallerIDEvent.
        /// CallerIDEvents contain caller id information.
        /// </summary>
        /// <param name="updateEvent"></param>
        /// <returns>Returns a bool indicating whether or not a change occurred.</returns>
        public bool Update(CallerIDEvent updateEvent)
        {
            bool bCallUpdated = false;

            if (updateEvent != null)
            {
                // The non-short-circuiting |= compares and updates every field even after one has
                // already changed. CallUpdate then fires only once.
                bCallUpdated |= this.updateAppearance(updateEvent.SAID);
                bCallUpdated |= this.updateCIDName(updateEvent.CallerName);
                bCallUpdated |= this.updateCIDNum(updateEvent.CallerNumber);
                bCallUpdated |= this.updateDNISName(updateEvent.DNISName);
                bCallUpdated |= this.updateDNISNum(updateEvent.DNISNumber);
                bCallUpdated |= this.updateContactUid(updateEvent.ContactUid);

                if (bCallUpdated)
                {
                    callUpdated();
                }
            }

            return bCallUpdated;
        }

        /// <summary>
        /// Update this instance's state from the specified updateEvent of type NewInCallEvent
        /// </summary>
        /// <param name="newEvent"></param>
        /// <returns>True if this instance changed, false otherwise.</returns>
        public bool Update(NewInCallEvent newEvent)
        {
            bool bCallUpdated = false;
            if (newEvent != null)
            {
                bCallUpdated = this.updateNewCall(newEvent);
            }

            return bCallUpdated;
        }

        /// <summary>
        /// Update this instance's state from the specified updateEvent of type NewOutCallEvent
        /// </summary>
        /// <param name="newEvent"></param>
        /// <returns>True if this instance changed, false otherwise.</returns>
        public bool Update(NewOutCallEvent newEvent)
        {
            bool bCallUpdated = false;
            if (newEvent != null)
            {
                bCallUpdated = updateNewCall(newEvent);
            }

            return bCallUpdated;
        }

        /// <summary>
        /// Updates this instance with a CallEndedEvent object.
        /// </summary>
        /// <param name="updateEvent"></param>
        /// <returns>True if this instance changed, false otherwise.</returns>
        public bool Update(CallEndedEvent updateEvent)
        {
            // The event's contents are not used.
            return End();
        }

        /// <summary>
        /// Updates this instance with a CallErrorEvent object.
        /// </summary>
        /// <param name="updateEvent"></param>
        /// <returns>True if this instance changed, false otherwise.</returns>
        public bool Update(CallErrorEvent updateEvent)
        {
            return End();
        }

        /// <summary>
        /// Always returns true. Repeated calls fire the end notifications again.
        /// </summary>
        public bool End()
        {
            // A call that was never answered takes the end time as its StartTime.
            if (!this.WasAnswered)
                this.StartTime = Time.UtcNow;

            this.PreviousState = new CallState(this.State);
            this.State = new CallState(CallState.State.STATE_ENDED);
            this.callEnded(this);
            return true;
        }

        /// <summary>
        /// Stop any transfer that's in progress in this call and the destination call
        /// </summary>
        public void CancelTransfer()
        {
            // Clears the partner's pending transfer as well, then drops the link so
            // TransferInProgress turns false.
            if (transferCall != null)
            {
                transferCall.TransferPending = false;
                transferCall = null;
            }
            TransferPending = false;
            callUpdated();
        }

        #region private methods

        /// <summary>
        /// Updates this call from an initial CallEvent
        /// </summary>
        /// <param name="callEvent"></param>
        /// <returns></returns>
        private bool updateNewCall(CallEvent callEvent)
        {
            // Callers pass only NewInCallEvent or its subtype NewOutCallEvent; any other type
            // would make newEvent null. Outbound, DNIS fields and ContactUid are not touched here.
            NewInCallEvent newEvent = callEvent as NewInCallEvent;

            this.ID = newEvent.UniqueID;
            this.Appearance = newEvent.SAID;
            this.CIDName = newEvent.CallerName;
            this.CIDNum = newEvent.CallerNumber;
            this.UsesPFK = newEvent.HasPFK;
            this.UsingIntercom = newEvent.HasIntercom;

            this.setRingType();

            this.callUpdated();

            // Always reports a change, even when every value is unchanged.
            return true;
        }

        /// <summary>
        /// Updates this call's Appearance property if 
        /// the argument isn't null and doesn't equal the current value of Appearance.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns>True if Appearance was updated. False otherwise.</returns>
        private bool updateAppearance(string newValue)
        {
            bool bCallUpdated = false;

            // The ring type is recomputed because it depends on the appearance.
            if (newValue != this.Appearance)
            {
                this.Appearance = newValue;
                this.setRingType();
                bCallUpdated = true;
            }

            return bCallUpdated;
        }

       /// <summary>
        /// Updates this call's CidName property if 
        /// the argument isn't null and doesn't equal the current value of CIDName.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns>True if CIDName was updated. False otherwise.</returns>
        private bool updateCIDName(string newValue)
        {
            bool bCallUpdated = false;

            // A null value counts as a change and is stored, as in the other field updaters. A
            // caller-ID name never replaces a name taken from a contact.
            if (newValue != CIDName &&
                IsContactName == false) // don't allow override of contact name)
            {

                CIDName = newValue;
                bCallUpdated = true;
            }

            return bCallUpdated;
        }

        /// <summary>
        /// Updates this call's CIDNum property if 
        /// the argument isn't null and doesn't equal the current value of CIDNum.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns>True if CIDNum was updated. False otherwise.</returns>
        private bool updateCIDNum(string newValue)
        {
            bool bCallUpdated = false;

            if (newValue != CIDNum)
            {
                CIDNum = newValue;
                bCallUpdated = true;
            }

            return bCallUpdated;
        }

        /// <summary>
        /// Updates this call's DNISName property if 
        /// the argument isn't null and doesn't equal the current value of DNISName.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns>True if DNISName was updated. False otherwise.</returns>
        private bool updateDNISName(string newValue)
        {
            bool bCallUpdated = false;

            if (DNISName != newValue)
            {
                DNISName = newValue;
                bCallUpdated = true;
            }

            return bCallUpdated;
        }

        /// <summary>
        /// Updates this call's DNISNum property if 
        /// the argument isn't null and doesn't equal the current value of DNISNum.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns>True if DNISNum was updated. False otherwise.</returns>
        private bool updateDNISNum(string newValue)
        {
            bool bCallUpdated = false;

            if (newValue != DNISNum)
            {
                DNISNum = newValue;
                bCallUpdated = true;
            }

            return bCallUpdated;
        }

        private bool updateContactUid(string uid)
        {
            if (uid == this.ContactUid)
                return false;
            this.ContactUid = uid;
            return true;
        }

        /// <summary>
        /// Updates this instance's state.
        /// </summary>
        /// <param name="state">States</param>
        /// <returns>True if this instance's State value changed. False otherwise.</returns>
        public virtual bool updateState(CallState state, int recordPort = 0)
        {
            // Only the effective state is compared, so a new Value with the same EffectiveState is
            // dropped with no side effects. This relies on PreviousState holding the current
            // state; a direct caller that skips that snapshot compares against an older state.
            if (state.EffectiveState == PreviousState.EffectiveState)
            {
                return false;
            }

            // if the call reminder is enabled, and the state has changed
            // we can disable the reminder.
            if (GetHasReminder() && state.Value != CallState.State.STATE_DIALING)
            {
                SetHasReminder(false);
            }

            // The switch uses the raw Value, while the early exit above uses EffectiveState.
            switch (state.Value)
            {
                case CallState.State.STATE_ENDED:
                case CallState.State.STATE_CONNECTED:
                    if (WasAnswered == false)
                    {
                        // Only an active connect marks the call answered, and only once. StartTime
                        // is then reset to the moment of answer.
                        if (state.IsActive)
                        {
                            WasAnswered = true;
                            this.StartTime = Time.UtcNow;
                            this.LogActiveAudioDevices();
                        }
                    }
                    // Runs on every ENDED or CONNECTED transition, whether or not the call was
                    // answered before.
                    this.StopRingingAndMuteDevices();

                    break;

                case CallState.State.STATE_DISCONNECTING:
                    this.ShouldHistory = true;
                    break;
                case CallState.State.STATE_ONHOLD_LINECONSULT:
                    this.WasCheckNumber = true;
                    break;
                // Only states without a case above refresh OtherStateTime.
                default:
                    this.OtherStateTime = Time.UtcNow;
                    break;
            }

            if (state.Value == CallState.State.STATE_PARKED)
            {
                if (this.ParkedForExtensionByLegacyPhone)
                {
                    // need to override the state if this is a legacy park
                    State = StateWithOriginalEarlyMedia(CallState.State.STATE_DIALING);
                    // The legacy flag is consumed by the first park, so a later park of the same
                    // call keeps STATE_PARKED.
                    this.ParkedForExtensionByLegacyPhone = false;
                }
                else
                {
                    State = StateWithOriginalEarlyMedia(state.Value);
                }
            }
            else
            {
                State = StateWithOriginalEarlyMedia(state.Value);
            }

            // RecordPort is overwritten on every state change, so callers that omit it reset it to
            // 0.
            this.RecordPort = recordPort;

            // Must come after State is replaced, because it compares State with PreviousState to
            // detect dialing edges.
            fireLineChanged();

            return true;
        }

        /// <summary>
        /// Asks the phone to log its active audio devices, once per call
        /// </summary>
        private void LogActiveAudioDevices()
        {
            // Logged at most once per call, and only for a VergePhone.
            if (this.Phone != null && this.Phone is VergePhone)
            {
                if (this.audioDevicesLogged)
                    return;

                ((VergePhone)this.Phone).LogActiveAudioDevices();
                this.audioDevicesLogged = true;
            }
        }

        /// <summary>
        /// Stops all ringing on the phone and mutes its devices
        /// </summary>
        private void StopRingingAndMuteDevices()
        {
            // Other phone types have no ringing or devices to handle here.
            if (this.Phone == null || !(this.Phone is VergePhone))
                return;

            ((VergePhone)this.Phone).StopAllRinging();
            ((VergePhone)this.Phone).MuteAllDevices();
        }

        /// <summary>
        /// StateWithOriginalEarlyMedia returns a new CallState with the new value and the EarlyMedia
        /// and hold type from the current state.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private CallState StateWithOriginalEarlyMedia(CallState.State newValue)
        {
            // A state change keeps the hold type and early media that only flag updates set.
            CallState newState = new CallState(newValue);
            newState.EarlyMedia = this.State.EarlyMedia;
            newState.HoldType = this.State.HoldType;

            return newState;
        }

        /// <summary>
        /// The whole flag word is compared. A change in any bit, even one not decoded here,
        /// reapplies all decoded flags and fires CallFlagsUpdate.
        /// </summary>
        private bool updateCallFlags(uint newFlags)
        {
            bool flagsChanged = false;

            if (newFlags != Flags)
            {
                Flags = newFlags;
                Mute = ((newFlags & CallEvent.CALL_MUTEDATODEST_FLAG) > 0);
                RecordingFlag = ((newFlags & CallEvent.CALL_RECORDINGCALL_FLAG) > 0);
                // Tone-only hold wins when both hold bits are set. With neither bit set, the
                // previous HoldType is kept rather than reset.
                if ((newFlags & CallEvent.CALL_TONEHOLD_FLAG) != 0)
                {
                    State.HoldType = HoldState.HoldToneOnly;
                }
                else if ((newFlags & CallEvent.CALL_EXCLUSIVEHOLD_FLAG) != 0)
                {
                    State.HoldType = HoldState.HoldExclusive;
                }
                // These values are written onto the current State object, and
                // StateWithOriginalEarlyMedia copies them forward. Flags must therefore be applied
                // before a new state is built from the current one.
                State.EarlyMedia = ((newFlags & CallEvent.CALL_EARLYMEDIA_FLAG) > 0);
                this.onCallFlagsUpdateFire();
                flagsChanged = true;
            }

            return flagsChanged;
        }

        #endregion 

        #region eventfirers
        /// <summary>
        /// Let anyone who's interested that this call has been updated
        /// </summary>
        private void callUpdated()
        {
            if (this.onCallUpdate != null)
                this.onCallUpdate(this, this);
        }

        /// <summary>
        /// Let anyone who's interested that the line has changed
        /// </summary>
        private void fireLineChanged()
        {
            // Dialing edges are detected from PreviousState, so PreviousState must hold the state
            // from before the latest change.
            if ((this.State.EffectiveState == CallState.State.STATE_DIALING)
                && (this.PreviousState.EffectiveState != CallState.State.STATE_DIALING))
            {
                this.Phone.CallStartedDialing(this);
            }
            else if ((this.State.EffectiveState != CallState.State.STATE_DIALING)
                && (this.PreviousState.EffectiveState == CallState.State.STATE_DIALING))
            {
                this.Phone.CallStoppedDialing(this);
            }

            if (this.callStateChange != null)
                this.callStateChange(this, this);
        }

        /// <summary>
        /// Fires onCallFlagsUpdate
        /// </summary>
        private void onCallFlagsUpdateFire()
        {
            if (this.onCallFlagsUpdate != null)
                this.onCallFlagsUpdate(this, this);
        }

        /// <summary>
        /// Let anyone who's interested that this call has ended
        /// </summary>
        /// <param name="c">The call that ended.</param>
        private void callEnded(Call c)
        {
            // Runs first, so a call that ends while dialing reports CallStoppedDialing before
            // CallEndUpdate listeners run.
            this.fireLineChanged();
            
            if (onCallEndUpdate != null)
                onCallEndUpdate(this, c);
        }
        #endregion

        #region Reminder Getters/Setters
        public void SetTransferAgain()
        {
            // Writes the field directly, bypassing SetXferState, so Phone.SetState is not called.
            TransferType = CallCmdIndex.CCI_INITXFR;
            this.callUpdated();
        }

        public bool GetHasReminder()
        {
            return hasReminder;
        }

        /// <summary>
        /// SetHasReminder modifies the reminder flag for a call.
        /// If "enabled" is set, a timer will be started to clear the flag
        /// automatically after some time has passed (CALL_REMINDER_TIME_MS).
        /// </summary>
        /// <param name="enabled"></param>
        public void SetHasReminder(bool enabled)
        {
            // Repeating the current value is a no-op, so enabling again while already on does not
            // restart the countdown.
            if (hasReminder == enabled)
                return;
            hasReminder = enabled;
            Trace.Instance.TraceVerbose(string.Format("CallImpl.SetHasReminder(hasReminder={0})", hasReminder));
            this.callUpdated();
            if (hasReminder)
            {
                if (reminderTimer == null)
                {
                    // Created dormant, with infinite due time and period; Change below arms it.
                    reminderTimer = new ThreadingTimerWrapper(new System.Threading.TimerCallback(expireReminder), null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite, "expireReminder");
                }
                // One-shot: fires once after 30000 ms and has no period.
                reminderTimer.Change(CALL_REMINDER_TIME_MS, System.Threading.Timeout.Infinite);
            }
            else
            {
                // The timer always exists here. Disabling gets this far only when the flag was
                // true, and setting it true created the timer.
                reminderTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }
        }

        /// <summary>
        /// If a call is ringing with a reminder, we want it to show up as a reminder for only
        /// a little while. So, when the timer fires, we'll clear the flag.
        /// </summary>
        /// <param name="state"></param>
        private void expireReminder(object state)
        {
            Trace.Instance.TraceVerbose("CallImpl.expireReminder()");
            SetHasReminder(false);
        }
        #endregion // Reminder Getters/Setters

    }
}
