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

        public bool SetPresenceState(int presenceIndex) => SetPresence(presenceIndex);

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

        public Call ActiveCall => CurrentCall;

        public CallCmdIndex SelectedCommand => CommandIndex;

        public bool IsActiveCallOngoing => ActiveCallCount > 0;

        public bool OnPhone() => ActiveCallCount > 0;
    }
}
