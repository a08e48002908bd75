using System;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// State of a call as the call list and its ringtones read it
    /// </summary>
    public enum PhoneCallStateName
    {
        Idle,
        Connecting,
        Ringing,
        Connected,
        Held,
        ExtHolding,
        Disconnected
    }

    public enum CallDirectionName
    {
        Inbound,
        Outbound
    }

    /// <summary>
    /// Where the call is in a consult (attended) transfer
    /// </summary>
    public enum FensatixCallStateName
    {
        None,
        Established,
        ConsultXferering,
        ConsultXferered
    }

    public enum CallConferenceStateName
    {
        None,
        Conferenced,
        ConfExtHolding,
        ConfTransferring
    }

    /// <summary>
    /// The signalling state of the call
    /// </summary>
    public enum SipCallStateName
    {
        Unknown,
        Trying,
        Early,
        Confirmed,
        Terminated,
        ConsultXferered
    }

    /// <summary>
    /// The call as the call entries and the call list see it
    /// </summary>
    public partial interface Call
    {
        /// <summary>
        /// Raised when the call's state changes (same as StateChange)
        /// </summary>
        event CallUpdateHandler CallStateUpdate;

        CallState CallState { get; }
        bool HasEnded { get; }

        /// <summary>
        /// The call is over (disconnecting or ended)
        /// </summary>
        bool Disconnected { get; }
        bool IsIncoming { get; }

        /// <summary>
        /// Time of the call's last state change
        /// </summary>
        DateTime EndTime { get; }

        /// <summary>
        /// The operation (transfer, conference...) set up on the call, carried out when the other party answers
        /// </summary>
        CallCmdIndex Operation { get; }
        bool InOperation { get; }
        void setOperation(CallCmdIndex cmdIndex);

        bool isOriginated(Call call);
        CallState.Direction Direction();

        PhoneCallStateName PhoneCallState { get; }
        CallDirectionName CallDirection { get; }
        FensatixCallStateName FensatixCallState { get; }
        CallConferenceStateName CallConferenceState { get; }
        SipCallStateName SipCallState { get; }

        CallID GetID();
        Phone GetPhone();
        bool IsOnHold();
        bool GetIsOnHold();
        PhoneCallStateName GetPhoneCallState();
        CallDirectionName GetCallDirection();
        SipCallStateName GetSipCallState();
        bool IsActiveConsultTransfer();
        bool GetHasPlayedHoldRingtone();
        void SetHasPlayedHoldRingtone(bool value);

        void AddCallUpdateHandler(CallUpdateHandler handler);
        void RemoveCallUpdateHandler(CallUpdateHandler handler);
        void AddCallStateUpdateHandler(CallUpdateHandler handler);
        void RemoveCallStateUpdateHandler(CallUpdateHandler handler);
    }
}
