using Fensatix.Interact.Data;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// The names the Pro client calls the phone by
    /// </summary>
    public partial class Phone
    {
        public void Dial(string number, bool dialNumAsIs, Appearance appearance) => PerformOperation(number, dialNumAsIs, appearance);

        public void Dial(string number, Appearance appearance = null) => PerformOperation(number, appearance);

        public void DoCommand(CallCmdIndex command, string number, bool dialNumAsIs) => PerformOperation(command, number, dialNumAsIs);

        public void Supervise(string number, bool dialNumAsIs, SuperviseMode mode) => PerformOperation(number, dialNumAsIs, mode);

        public bool CanDial(string number) => CallAllowed(number);

        /// <summary>
        /// A line is free for the next dial
        /// </summary>
        public bool CanPlaceCall => getAppearance() != null;

        public bool SetPresenceState(int presenceIndex) => SetPresence(presenceIndex);

        /// <summary>
        /// Have the server send the user's notification e-mail to the address
        /// </summary>
        public bool SendNotificationEmail(string emailAddress)
        {
            if (string.IsNullOrEmpty(emailAddress))
                return false;
            var request = new Fensatix.Interact.Server.NotificationEmailRequest { EmailAddress = emailAddress };
            var result = Fensatix.Interact.Server.InvokeResult.SERVER_CONNECTION_FAIL;
            this.fensatixServer.DoRequestWithErrorHandling(eh => result = request.Send(eh));
            return result == Fensatix.Interact.Server.InvokeResult.Success;
        }

        public void SetDoNotDisturbState(bool dnd) => setDND(dnd);

        public int CurrentPresence => UserPresence;

        public bool DoNotDisturbEnabled => DNDState;

        public event PresenceUpdateHandler PresenceUpdated
        {
            add { PresenceUpdate += value; }
            remove { PresenceUpdate -= value; }
        }

        public event DNDUpdateHandler DNDUpdated
        {
            add { DNDUpdate += value; }
            remove { DNDUpdate -= value; }
        }

        public event ConnectionEventHandler ConnectionNotify
        {
            add { ConnectionNotifyHandler += value; }
            remove { ConnectionNotifyHandler -= value; }
        }

        private System.EventHandler registered;
        private System.EventHandler unregistered;
        private bool registrationHooked;

        // Raised when the phone connects to the server, and when it loses the connection
        public event System.EventHandler Registered
        {
            add { HookRegistration(); registered += value; }
            remove { registered -= value; }
        }

        public event System.EventHandler Unregistered
        {
            add { HookRegistration(); unregistered += value; }
            remove { unregistered -= value; }
        }

        private void HookRegistration()
        {
            if (registrationHooked)
                return;
            registrationHooked = true;
            ConnectionNotifyHandler += (sender, e) =>
            {
                if (e.NotifyLevel == NotifyLevel.Connected)
                    registered?.Invoke(this, System.EventArgs.Empty);
                else if (e.NotifyLevel == NotifyLevel.Disconnected)
                    unregistered?.Invoke(this, System.EventArgs.Empty);
            };
        }

        public Call ActiveCall => CurrentCall;

        public CallCmdIndex SelectedCommand => CommandIndex;

        public bool IsActiveCallOngoing => ActiveCallCount > 0;

        public bool OnPhone() => ActiveCallCount > 0;

        /// <summary>
        /// Make the call the one the next command acts on
        /// </summary>
        public void SelectCall(Call call) => SetCurrentCall(call, "Phone.SelectCall");

        /// <summary>
        /// Commands can be sent to calls: the phone is connected and not in use elsewhere
        /// </summary>
        public bool IsCallControlAvailable => Connection != null && Connection.IsConnected && !Connection.IsPhoneAlreadyInUse;

        public bool CanDeleteCallHistory => CanDeleteHistoryEntry;

        public bool TransferState => IsXferActive;

        public void SetQueueStatusAlarming(bool alarming) => HandleAlarmStateChange(alarming);

        /// <summary>
        /// This user's extension may use the phone by the station configuration
        /// </summary>
        public bool IsExtensionAllowed() => Configuration.IsUserAllowed(User != null ? User.Extension : string.Empty);

        /// <summary>
        /// Raised to ask the contacts manager to add a contact from the given contact info
        /// </summary>
        public event System.Action<object> ContactAddRequested;

        /// <summary>
        /// Raised to ask the contacts manager to read the Outlook contacts again
        /// </summary>
        public event System.EventHandler OutlookContactsReloadRequested;

        public void AddContact(object contactInfo) => ContactAddRequested?.Invoke(contactInfo);

        public void ReloadOutlookContacts() => OutlookContactsReloadRequested?.Invoke(this, System.EventArgs.Empty);

        /// <summary>
        /// The phone's settings as the dialpad reads them
        /// </summary>
        public PhoneSettings Settings => new PhoneSettings(this);

        /// <summary>
        /// Send digits to the current call. With feedback on, each digit goes as its own command so the phone
        /// plays each tone back; otherwise the digits go in one command.
        /// </summary>
        public void SendDtmf(string digits, DtmfMode mode)
        {
            Call call = CurrentCall;
            if (call == null || string.IsNullOrEmpty(digits))
                return;
            if (mode == DtmfMode.Feedback)
            {
                foreach (char digit in digits)
                    DialDigits(call, digit.ToString());
            }
            else
            {
                DialDigits(call, digits);
            }
        }

        /// <summary>
        /// Digits dialled on a call that is up: the phone plays them on the call as tones
        /// </summary>
        private void DialDigits(Call call, string digits)
        {
            processCommand(new App.DialCommand2(call.ID.Value.GetValueOrDefault()) { Number = digits, SAID = call.Appearance });
        }

        /// <summary>
        /// The current call is to voicemail
        /// </summary>
        public bool IsInVoicemail
        {
            get
            {
                Call call = CurrentCall;
                return call != null && call.Outbound && !string.IsNullOrEmpty(VoicemailPrefix)
                    && !string.IsNullOrEmpty(call.DNISNum) && call.DNISNum.StartsWith(VoicemailPrefix);
            }
        }

        /// <summary>
        /// The call is one of this phone's own calls
        /// </summary>
        public bool IsForMyContact(Call call) => call != null && ContainsCall(call);

        /// <summary>
        /// Which calls the retrieve shortcut of the current calls bar acts on
        /// </summary>
        public Fensatix.Interact.Server.FocusRetrieveDepth FocusRetrieveDepth { get; set; } = Fensatix.Interact.Server.FocusRetrieveDepth.None;

        /// <summary>
        /// The orbit was parked by this user's handset
        /// </summary>
        public bool IsParkedByMe(BLFNode parkedBy) => parkedBy != null && IsMyBlfId(parkedBy.ID);

        public void UpdateParkingOrbit(ParkingOrbit orbit, System.Action<ParkingOrbit> callback) => UpdateContactInfoForParkingOrbit(orbit, callback);

        public void ClearParkingOrbit(ParkingOrbit orbit, System.Action<ParkingOrbit> callback) => UpdateDestinationInfoForParkingOrbit(orbit, callback);

        /// <summary>
        /// Answer the call alerting on an outside line
        /// </summary>
        public void OutsideLineAccept(int lineNumber, string callId)
        {
            foreach (LineAppearance line in OutsideLineAppearances.Values)
            {
                if (line.LineNumber == lineNumber)
                {
                    AnswerLine(line);
                    return;
                }
            }
        }

        /// <summary>
        /// Drop the outgoing call still ringing the far end on an outside line
        /// </summary>
        public void OutsideLineRemoteRingingDrop(int lineNumber, string callId)
        {
            foreach (LineAppearance line in OutsideLineAppearances.Values)
            {
                if (line.LineNumber != lineNumber)
                    continue;
                foreach (Call call in new System.Collections.Generic.List<Call>(Calls.Values))
                {
                    if (call.Appearance == line.ID && (string.IsNullOrEmpty(callId) || call.CallId == callId))
                    {
                        Release(call);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// A call went on or off hold
        /// </summary>
        public event System.EventHandler<Call> OnHeldUpdate;

        /// <summary>
        /// The phone's last call ended
        /// </summary>
        public event System.EventHandler<Call> OnLastCallEnded;

        public event CallUpdateHandler OnCallUpdate
        {
            add { CallChange += value; }
            remove { CallChange -= value; }
        }
    }

    /// <summary>
    /// How digits are sent to a call: with or without the phone's tone feedback
    /// </summary>
    public enum DtmfMode
    {
        NoFeedback,
        Feedback
    }

    /// <summary>
    /// The phone's settings the Pro client reads, taken from the parameters the server sent
    /// </summary>
    public class PhoneSettings
    {
        private readonly Phone phone;

        public PhoneSettings(Phone phone)
        {
            this.phone = phone;
        }

        public DtmfMode DtmfMode => phone.Parameters != null && phone.Parameters.DtmfFeedbackEnabled ? DtmfMode.Feedback : DtmfMode.NoFeedback;
    }
}
