/*
 * Call command codes taken by Call.SendCommand, Call.PhoneCmd and Call.SetXferState, and stored in
 * Call.TransferType. Three negative codes mark no command or a cancelled one. ReleaseCmd through
 * SuperviseWhisperCmd run 0 to 30 by declaration order. A second block of names is pinned at 100
 * to 177 so that it stays clear of them.
 */
namespace Fensatix.Interact.Phone
{
    // only the first 33 states are valid on the phone
    public enum CallCmdIndex
    {
        /// <summary>
        /// The negative codes sit below ReleaseCmd, so 0 stays the first real command; the many
        /// "none" aliases below all resolve to NoCmd (-1).
        /// </summary>
        CancelOperation = -3,
        DisplayOnly = -2,
        NoCmd = -1,
        /// <summary>
        /// Values from here are implicit. Inserting or reordering a member renumbers every later
        /// command. For example, DialCmd is 18 only because it is the nineteenth member counted
        /// from ReleaseCmd at 0.
        /// </summary>
        ReleaseCmd = 0,
        IgnoreCmd,
        AnswerCmd,
        ResumeCmd,
        HoldCmd,
        PrivateHoldCmd,
        IntercomCmd,
        ParkCmd,
        RetrieveCmd,
        CancelCmd,
        ConferenceCmd,
        /// <summary>
        /// The transfer commands are contiguous: BlindXferCmd is 11, AttendedXferCmd 12 and
        /// DropOutXferCmd 13.
        /// </summary>
        BlindXferCmd,
        AttendedXferCmd,
        DropOutXferCmd,
        EndConferenceCmd,
        XferTryAgainCmd,
        VMXferCmd,
        MyVMXferCmd,
        DialCmd,
        MuteCallCmd,
        /// <summary>
        /// StartRecordingCmd (20) through ResumeRecordingCmd (23) are the targets of the CCI record
        /// aliases, RecordStart1, RecordStop, RecordPause, cci_CallRecordStart and RECORD_START.
        /// </summary>
        StartRecordingCmd,
        StopRecordingCmd,
        PauseRecordingCmd,
        ResumeRecordingCmd,
        SendToVmCommand,
        AttachBluetoothCmd,
        ParkToCmd,
        ParkRetrieveCmd,
        SuperviseBargeCmd,
        SuperviseMonitorCmd,
        SuperviseWhisperCmd,
        // names the call controls use for the commands above, and their own commands
        CCI_NONE = NoCmd, cci_None = NoCmd, Idle = NoCmd, None = NoCmd, CCI_ANSWER = AnswerCmd, CCI_IGNORE = IgnoreCmd, CCI_INITXFR = AttendedXferCmd, CCI_XFRDROP = DropOutXferCmd, CCI_SENDTOVMAIL = VMXferCmd, CCI_RECORD = StartRecordingCmd, CCI_STOPRECORD = StopRecordingCmd, CCI_PAUSERECORD = PauseRecordingCmd, CCI_RESUMERECORD = ResumeRecordingCmd, CCI_DROP = CancelCmd, CCI_RELEASE = ReleaseCmd, CCI_RELEASEALLCONF = EndConferenceCmd, CCI_MAKECALL = DialCmd, CCI_HOLD = HoldCmd, CCI_HOLDEXCL = PrivateHoldCmd, CCI_RESUME = ResumeCmd, CCI_PARK = ParkCmd, CCI_SENDTOUVMAIL = SendToVmCommand, CCI_ATTACHBTCALL = AttachBluetoothCmd, CCI_PARKED_RETRIEVE = ParkRetrieveCmd, RecordStart1 = StartRecordingCmd, RecordStop = StopRecordingCmd, RecordPause = PauseRecordingCmd, cci_CallRecordStart = StartRecordingCmd, RECORD_START = StartRecordingCmd,
        /// <summary>
        /// Each of these codes is assigned by hand from 100 to 177, well above SuperviseWhisperCmd
        /// (30). A new one needs an unused number in that range.
        /// </summary>
        CCI_COMPLIN = 100, CCI_HOLDRECONNECT = 101, RecordStart3 = 102, Answer = 103, AnswerCmdIndex = 104, BargeCmdIndex = 105, BargeIn = 106, BlindTransferCmdIndex = 107, CallCmdConferenceSwitch = 108, CallCmdMonitor = 109, CallCmdRecord = 110, CallCmdRetrieve = 111, CallCmdSwap = 112, CallCmdUnassigned = 113, CallCmdWhisper = 114, CalleeAssignIntercall = 115, CalleeAssignReject = 116, CalleeAssignWait = 117, CalleeTransfer = 118, CallerAssignIntercall = 119, CallerTransfer = 120, ChangeCallerIDCmdIndex = 121, CoachCmdIndex = 122, Conference = 123, ConferenceCmdIndex = 124, Delete = 125, Dial = 126, DialSeparator = 127, DndCmdIndex = 128, Drop = 129, DropCmdIndex = 130, FocusCmdIndex = 131, GotoIndex = 132, HangUpFailedCmdIndex = 133, Hangup = 134, Hold = 135, HoldCmdIndex = 136, Initiate = 137, Intercom = 138, Lookup = 139, Monitor = 140, Mute = 141, NoUse = 142, Park = 143, ParkCall = 144, ParkCmdIndex = 145, PickupCmdIndex = 146, PrivacyOnCmdIndex = 147, RecordCmdIndex = 148, RedialCmdIndex = 149, RegularIndex = 150, RemInitialHold = 151, RespEndCallCmd = 152, ResumeCmdIndex = 153, RetrieveCall = 154, Speak = 155, SpeakAlso = 156, Subscribe_Watch = 157, Subscribe_Whisper = 158, Subscribe_Wink = 159, SuperviseBarge = 160, SuperviseCalleeTransfer = 161, SuperviseCallerTransfer = 162, SuperviseMonitor = 163, SuperviseParkCall = 164, SuperviseWhisper = 165, Transfer = 166, TransferCmdIndex = 167, UndoneCmdIndex = 168, UnsupervisedPickup = 169, VMailCmd = 170, WarmTransferCmdIndex = 171, Whisper = 172, initiateXfer_offhook = 173, initiateXfer_onhook = 174, intrudeXfer_offhook = 175, intrudeXfer_onhook = 176, sta = 177,
        /// <summary>
        /// cci_ConfRecordStart is an alias of RecordStart3, so it is 102, not StartRecordingCmd
        /// (20) like the other record-start names.
        /// </summary>
        cci_ConfRecordStart = RecordStart3
    };
}
