namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// The names the Pro client calls a call by
    /// </summary>
    public partial class CallImpl
    {
        /// <summary>
        /// The line (appearance) the call is on
        /// </summary>
        public string LineId => Appearance;

        /// <summary>
        /// The call's id as text, as the call history keeps it
        /// </summary>
        public string CallId => ID == null ? null : ID.ToString();

        /// <summary>
        /// The call is up (connected, held or in conference), not dialing or ringing
        /// </summary>
        public bool InCall => IsActive;

        public bool InCallWithMultipleParties() => InConference;

        /// <summary>
        /// The line the call is on, with its state as the line buttons show it
        /// </summary>
        public CallLine Line => new CallLine(this);

        public event CallUpdateHandler OnCallUpdate
        {
            add { CallUpdate += value; }
            remove { CallUpdate -= value; }
        }

        public event CallUpdateHandler OnCallEnded
        {
            add { CallEndUpdate += value; }
            remove { CallEndUpdate -= value; }
        }

        /// <summary>
        /// Carry out a call command on this call through its phone
        /// </summary>
        public void SendCommand(CallCmdIndex command)
        {
            switch (command)
            {
                case CallCmdIndex.Hangup:
                case CallCmdIndex.Drop:
                case CallCmdIndex.DropCmdIndex:
                    Phone.Release(this);
                    break;
                case CallCmdIndex.Hold:
                case CallCmdIndex.HoldCmdIndex:
                case CallCmdIndex.PrivateHoldCmd:
                    Phone.Hold(this);
                    break;
                case CallCmdIndex.Answer:
                case CallCmdIndex.AnswerCmdIndex:
                    Phone.Answer(this);
                    break;
                case CallCmdIndex.ResumeCmdIndex:
                case CallCmdIndex.RetrieveCall:
                    Phone.Resume(this);
                    break;
                case CallCmdIndex.Park:
                case CallCmdIndex.ParkCall:
                case CallCmdIndex.ParkCmdIndex:
                    Phone.Park(this);
                    break;
                case CallCmdIndex.Transfer:
                    Phone.Transfer(this);
                    break;
                case CallCmdIndex.ConferenceCmdIndex:
                    Phone.ConferenceCalls(this);
                    break;
                case CallCmdIndex.RecordCmdIndex:
                    PhoneCmd(IsRecording || RecordingFlag ? CallCmdIndex.CCI_STOPRECORD : CallCmdIndex.CCI_RECORD);
                    break;
                default:
                    Phone.SetState(command, this);
                    break;
            }
        }
    }

    /// <summary>
    /// The line a call is on: its appearance and the line state the call puts it in
    /// </summary>
    public class CallLine
    {
        private readonly Call call;

        public CallLine(Call call)
        {
            this.call = call;
        }

        public string Appearance => call.LineId;

        public Fensatix.Interact.UI.LineState State
        {
            get
            {
                switch (call.State.EffectiveState)
                {
                    case CallState.State.STATE_DIALING:
                    case CallState.State.STATE_ACTIVE:
                    case CallState.State.STATE_CONNECTED:
                        return Fensatix.Interact.UI.LineState.Connected;
                    case CallState.State.STATE_ALERTING:
                        return Fensatix.Interact.UI.LineState.RingingThisStation;
                    case CallState.State.STATE_HELD:
                    case CallState.State.STATE_ONHOLD_LINECONSULT:
                        return Fensatix.Interact.UI.LineState.OnHold;
                    case CallState.State.STATE_PARKED:
                        return Fensatix.Interact.UI.LineState.Parked;
                    default:
                        return Fensatix.Interact.UI.LineState.Idle;
                }
            }
        }
    }
}
