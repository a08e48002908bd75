using System;
using System.Collections.Generic;
using System.Drawing;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Delegate for creation of a new call
    /// </summary>
    public delegate void NewCallHandler(Object sender, Call e);

    /// <summary>
    /// Delegate for call history
    /// </summary>
    public delegate void CallHistoryHandler(Object sender, List<HistoriedCall> e);

    /// <summary>
    /// Handler for callUpdate
    /// </summary>
    public delegate void CallUpdateHandler(Object sender, Call e);

    /// <summary>
    /// Interface for a phone call
    /// </summary>
    public partial interface Call: ParkedEntity
    {
        event CallUpdateHandler InfoChanged;
        event CallUpdateHandler StateChange;
        event CallUpdateHandler CallFlagsUpdate;
        event CallUpdateHandler CallUpdate;
        event CallUpdateHandler CallEndUpdate;
        event EventHandler<RecordFileReplacementEventArgs> RecordFileChanged;

        /// <summary>
        /// Gets or sets if the dial status is to be dropped out.
        /// </summary>
        bool DropMeOut { get; set; }

        /// <summary>
        /// Gets or sets the park extension
        /// </summary>
        new String ParkingOrbitExtension { get; set; }

        /// <summary>
        /// Gets the name of the person who parked the call
        /// </summary>
        string ParkedForName { get; }

        /// <summary>
        /// Gets the extension of the person who parked the call
        /// </summary>
        string ParkedForExtension { get; }

        /// <summary>
        /// Gets value determining parked by local user
        /// </summary>
        bool ParkedByMe { get; }

        string DNISName { get; }
        string DNISNum { get; }
        bool Outbound { get; }
        bool WasAnswered { get; }
        bool WasCheckNumber { get; }

        /// <summary>
        /// Gets or sets if the call should be put in history
        /// </summary>
        bool ShouldHistory { get; set; }

        /// <summary>
        /// Gets if the call was using an intercom
        /// </summary>
        bool UsingIntercom { get; }

        /// <summary>
        /// Gets if the call can be recorded
        /// </summary>
        bool CanRecord { get; }

        /// <summary>
        /// Gets the recording port
        /// </summary>
        int RecordPort { get; }

        /// <summary>
        /// Gets if the call can make a three way conference
        /// </summary>
        bool CanConference { get; }

        /// <summary>
        /// Gets if the call is in a conference
        /// </summary>
        bool InConference { get; }

        /// <summary>
        /// Gets if the dial status can be dropped out of a conference.
        /// </summary>
        bool CanDropOutOfConference { get; }

        bool TransferInProgress { get; }
        CallCmdIndex TransferType { get; set; }
        bool TransferPending { get; set; }
        Call TransferCall { get; }

        /// <summary>
        /// Gets the programmable button index
        /// </summary>
        int PfkIndex { get; }

        /// <summary>
        /// Gets the ACD queue index
        /// </summary>
        int QueueIndex { get; }

        /// <summary>
        /// Gets the ring type
        /// </summary>
        int RingType { get; }

        /// <summary>
        /// Gets if the call is using a bluetooth device
        /// </summary>
        bool IsBluetoooth { get; }

        /// <summary>
        /// Gets if the call can be transferred
        /// </summary>
        bool CanTransfer { get; }

        /// <summary>
        /// Gets if the call can use speed dial
        /// </summary>
        bool CanSpeedDial { get; }

        /// <summary>
        /// Gets whether the phone is dialing
        /// </summary>
        bool IsDialing { get; }

        bool CanSendUnansweredToVm { get; }
        /// <summary>
        /// Gets the call ID
        /// </summary>
        CallID ID { get; }

        /// <summary>
        /// Gets the previous and current call state
        /// </summary>
        /// <summary>
        /// The line (appearance) the call is on, and the call's id as text
        /// </summary>
        string LineId { get; }
        string CallId { get; }

        bool InCall { get; }
        event CallUpdateHandler OnCallUpdate;
        event CallUpdateHandler OnCallEnded;
        bool InCallWithMultipleParties();
        CallLine Line { get; }
        void SendCommand(CallCmdIndex command);

        CallState PreviousState { get; }
        CallState State { get; }

        bool IsActive { get; }

        /// <summary>
        /// Gets the owner of the call
        /// </summary>
        Phone Phone { get; }

        /// <summary>
        /// Gets the appearance
        /// </summary>
        string Appearance { get; }

        /// <summary>
        /// Indicates if the call has a shared appearance
        /// </summary>
        bool IsSharedAppearance { get; }

        /// <summary>
        /// Indicates if the call has an ACD appearance
        /// </summary>
        bool IsAcdAppearance { get; }

        /// <summary>
        /// Indicates if the callerid is a name
        /// </summary>
        bool IsContactName { get; }

        /// <summary>
        /// Indicates if the call has a contactUid
        /// </summary>
        bool HasContactUid { get; }

        /// <summary>
        /// Returns the contactUid of this call, or null
        /// </summary>
        string ContactUid { get; }

        /// <summary>
        /// Gets the caller ID name
        /// </summary>
        string CIDName { get; }

        /// <summary>
        /// Gets the caller ID number
        /// </summary>
        string CIDNum { get; }

        /// <summary>
        /// Gets the start date/time of the call
        /// </summary>
        DateTime StartTime { get; }

        /// <summary>
        /// Gets the other party start date/time
        /// </summary>
        DateTime OtherStateTime { get; }

        /// <summary>
        /// Gets if the call has ended
        /// </summary>
        bool Ended { get; }

        /// <summary>
        /// Gets if the call is on public hold.
        /// </summary>
        bool OnHold { get; }

        /// <summary>
        /// Gets if the call is on private hold.
        /// </summary>
        bool OnPrivateHold { get; }

        /// <summary>
        /// Gets if the call is on mute (No Audio)
        /// </summary>
        bool Mute { get; }

        /// <summary>
        /// Gets if the call is being supervised
        /// </summary>
        bool SupervisedCall { get; }

        /// <summary>
        /// Gets whether recording should be delayed starting
        /// </summary>
        bool DelayedRecordStart { get; set; }

        bool RecordingRequested { get; set; }

        /// <summary>
        /// Gets the recording file
        /// </summary>
        AudioFile RecordFile { get; set; }
        bool HasRecordingFile { get; }

        /// <summary>
        /// Gets whether recording is on or off
        /// </summary>
        bool RecordingFlag { get; }

        /// <summary>
        /// Gets whether the call is currently recording
        /// </summary>
        bool IsRecording { get; set; }

        bool IsFirstRecordOpportunity { get; }

        /// <summary>
        /// Gets or sets whether the call is being paused by the user
        /// </summary>
        bool UserPaused { get; set; }

        /// <summary>
        /// Gets or sets whether the call is currently paused
        /// </summary>
        bool IsPaused { get; set; }

        /// <summary>
        /// Gets if auto pause is on
        /// </summary>
        bool CanAutoPause { get; }

        /// <summary>
        /// Gets if the call is auto paused
        /// </summary>
        bool IsAutoPaused { get; }

        /// <summary>
        /// Gets whether the call has a thumbnail image
        /// </summary>
        Image Image { get; }

        bool GetHasReminder();
        void SetHasReminder(bool value);

        /// <summary>
        /// Gets whether the call is a system call
        /// </summary>
        bool IsSystem { get; }

        String BluetoothDeviceName { get; }

        bool IsActiveOrDialing { get; }
        bool IsRinging { get; }

        new string ParkingOrbitMultisiteId { get; set; }

        bool ParkedForExtensionByLegacyPhone { get; set; }

        bool IgnoreFutureRinging { get; set; }

        void PhoneCmd(CallCmdIndex cmd);
        bool IsParkedRetrieval();
        void SetXferState(CallCmdIndex cmdIndex);
        void CancelTransfer();
        void ResumeRecording();
        void PauseRecording(bool userPaused);
        void UpdateConference();
        void Update();
        void SetRecordingState(Call call);
        bool updateState(CallState state, int recordPort = 0);
        bool End();
        void CloseRecording();
        bool Update(CallerIDEvent updateEvent);
        bool Update(NewInCallEvent newEvent);
        bool Update(NewOutCallEvent newEvent);
        void SetTransferAgain();
        void SetTransferCall(Call call);
        bool updateState(CallEvent callEvent);
        void UpdateContactInfo(MatchedContactInfo info);
        void SetParkedForInfo(ParkingOrbit orbit);
        string AppearanceName { get; set; }
        bool HasAudioChannel { get; }
        bool IsInbound { get; }
        string CurrApr { get; }
    }
}
