using System;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// The call as the call entries and the call list see it
    /// </summary>
    public partial class CallImpl
    {
        private bool hasPlayedHoldRingtone;

        public event CallUpdateHandler CallStateUpdate
        {
            add { StateChange += value; }
            remove { StateChange -= value; }
        }

        CallState Call.CallState => State;

        public bool HasEnded => Ended;

        public bool Disconnected => Ended;

        public bool IsIncoming => IsInbound;

        public DateTime EndTime => OtherStateTime;

        public CallCmdIndex Operation => TransferType;

        public bool InOperation => TransferType != CallCmdIndex.CCI_NONE;

        public void setOperation(CallCmdIndex cmdIndex) => SetXferState(cmdIndex);

        public bool isOriginated(Call call) => call != null && call.Outbound;

        public CallState.Direction Direction() => IsInbound ? Fensatix.Interact.Phone.CallState.Direction.IN : Fensatix.Interact.Phone.CallState.Direction.OUT;

        public PhoneCallStateName PhoneCallState
        {
            get
            {
                switch (State.Value)
                {
                    case Fensatix.Interact.Phone.CallState.State.STATE_INIT:
                    case Fensatix.Interact.Phone.CallState.State.STATE_DIALING:
                        return PhoneCallStateName.Connecting;
                    case Fensatix.Interact.Phone.CallState.State.STATE_ALERTING:
                        return PhoneCallStateName.Ringing;
                    case Fensatix.Interact.Phone.CallState.State.STATE_ACTIVE:
                    case Fensatix.Interact.Phone.CallState.State.STATE_CONNECTED:
                    case Fensatix.Interact.Phone.CallState.State.CONFERENCED:
                        if (State.HoldType == HoldState.RemoteHold)
                            return PhoneCallStateName.ExtHolding;
                        return State.HoldType == HoldState.LocalHold ? PhoneCallStateName.Held : PhoneCallStateName.Connected;
                    case Fensatix.Interact.Phone.CallState.State.STATE_HELD:
                    case Fensatix.Interact.Phone.CallState.State.STATE_ONHOLD_LINECONSULT:
                    case Fensatix.Interact.Phone.CallState.State.STATE_PARKED:
                        return State.HoldType == HoldState.RemoteHold ? PhoneCallStateName.ExtHolding : PhoneCallStateName.Held;
                    case Fensatix.Interact.Phone.CallState.State.STATE_DISCONNECTING:
                    case Fensatix.Interact.Phone.CallState.State.STATE_ENDED:
                        return PhoneCallStateName.Disconnected;
                    default:
                        return PhoneCallStateName.Idle;
                }
            }
        }

        public CallDirectionName CallDirection => IsInbound ? CallDirectionName.Inbound : CallDirectionName.Outbound;

        public FensatixCallStateName FensatixCallState
        {
            get
            {
                if (TransferInProgress)
                    return TransferCall.Ended ? FensatixCallStateName.ConsultXferered : FensatixCallStateName.ConsultXferering;
                if (TransferPending)
                    return FensatixCallStateName.ConsultXferering;
                return WasAnswered || State.IsActive || State.IsOnHold ? FensatixCallStateName.Established : FensatixCallStateName.None;
            }
        }

        public CallConferenceStateName CallConferenceState
        {
            get
            {
                if (!InConference)
                    return CallConferenceStateName.None;
                if (TransferPending || TransferInProgress)
                    return CallConferenceStateName.ConfTransferring;
                return State.HoldType == HoldState.RemoteHold ? CallConferenceStateName.ConfExtHolding : CallConferenceStateName.Conferenced;
            }
        }

        public SipCallStateName SipCallState
        {
            get
            {
                if (Ended)
                    return TransferCall != null ? SipCallStateName.ConsultXferered : SipCallStateName.Terminated;
                if (State.IsUnanswered || State.Value == Fensatix.Interact.Phone.CallState.State.STATE_DIALING)
                    return State.Value == Fensatix.Interact.Phone.CallState.State.STATE_ALERTING ? SipCallStateName.Early : SipCallStateName.Trying;
                return State.IsActive || State.IsOnHold ? SipCallStateName.Confirmed : SipCallStateName.Unknown;
            }
        }

        public CallID GetID() => ID;

        public Phone GetPhone() => Phone;

        public bool IsOnHold() => OnHold;

        public bool GetIsOnHold() => OnHold;

        public PhoneCallStateName GetPhoneCallState() => PhoneCallState;

        public CallDirectionName GetCallDirection() => CallDirection;

        public SipCallStateName GetSipCallState() => SipCallState;

        public bool IsActiveConsultTransfer() => TransferInProgress && !TransferCall.Ended;

        public bool GetHasPlayedHoldRingtone() => hasPlayedHoldRingtone;

        public void SetHasPlayedHoldRingtone(bool value) => hasPlayedHoldRingtone = value;

        public void AddCallUpdateHandler(CallUpdateHandler handler)
        {
            CallUpdate += handler;
            CallEndUpdate += handler;
        }

        public void RemoveCallUpdateHandler(CallUpdateHandler handler)
        {
            CallUpdate -= handler;
            CallEndUpdate -= handler;
        }

        public void AddCallStateUpdateHandler(CallUpdateHandler handler) => StateChange += handler;

        public void RemoveCallStateUpdateHandler(CallUpdateHandler handler) => StateChange -= handler;
    }
}
