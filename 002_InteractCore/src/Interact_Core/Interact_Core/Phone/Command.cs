/*
 * Phone command codes. AnswerLine is pinned at 1 and later members count up to RebootPhone (26).
 * Explicit values then jump to ACDLogin at 32 and continue through GetCategoryData at 38, with
 * single codes at 56, 59, 62, 63, 224, 238 and 239. The last lines add aliases and further codes.
 */
namespace Fensatix.Interact.Phone
{
    public enum Command
    {
        AuthResponse = 0, // server_phone_cmd_index (equate value to those in server_phone_cmd_index)
        /// <summary>
        /// RebootPhone reaches 26 only by counting from here, so moving any member in this run
        /// renumbers every command after it.
        /// </summary>
        AnswerLine = 1,
        SiezeLine,
        Dial,
        Ignore,
        SpeedDial,
        EndCall,
        Resume,
        AnswerCall,
        Transfer,
        Hold,
        ConferenceCall,
        ParkCall,
        QueueLogin,
        QueueLogout,
        RecordStart,
        RecordStop,
        GetPhoneState,
        SetPhoneState,
        CallControl,
        CallHistory,
        ClearCallHistory,
        ConferenceCreate,
        ConferenceLegControl,
        EndConference,
        ConferenceControl,
        RebootPhone,
        ACDLogin = 32,
        /// <summary>
        /// BusyReason follows ACDLogin as 33; no member takes 34, and AudioControl is set to 35
        /// explicitly.
        /// </summary>
        BusyReason,
        AudioControl = 35,
        BluetoothConfig,
        RedirectToVm,
        GetCategoryData,
        AlertClear = 56,
        EnableBlfOverPcp = 59,
        Ping = 62,
        CmdNoOp = 63,
        TransferSetup = 224,
        Invalid = 238, // server_phone_packet::CMD_INF (250) - server_phone_cmd_index::SERVER_PHONE_CMD_NA (12) in base 10
        Unknown = 239,
        // names the command classes use for the codes above
        NULL = CmdNoOp, BASIC = GetPhoneState, CPCP = Ping, NewOutCall = SiezeLine, PickupCall = AnswerLine, CREATE_CALL = Dial, MAKE_CALL_CMD = Dial, CREATE_RINGINGCALL = SpeedDial,
        END_CALL = EndCall, HOLD_CALL = Hold, SWITCH_CALL = Ignore, CONF_CALL = ConferenceCall, CallContact = ParkCall, HoldButton = QueueLogin, OffHold = QueueLogout,
        cmdCallTransfer = Transfer, cmdXferSetup = TransferSetup, SetStation = SetPhoneState, SetBusyReason = BusyReason, COMMAND_REBOOT_PHONE = RebootPhone,
        ENABLE_BLFS_OVER_PCP = EnableBlfOverPcp, CONFERENCE_BEGIN_CMD = ConferenceCreate, ADD_TO_CONF_CMD = ConferenceLegControl, ADD_TO_CONF_CALL = ConferenceLegControl,
        DELETE_CONF_CMD = EndConference, RECONF_CALL = ConferenceControl,
        /// <summary>
        /// These are new codes, not aliases. They fill the 27 to 31 gap between RebootPhone (26)
        /// and ACDLogin (32), and the 64 to 69 range just above CmdNoOp (63).
        /// </summary>
        Mute = 27, SetHostIP = 28, SetAudioPath = 29, COMMAND_PF_INDEX = 30, WispList = 31, SEMI_TRANSFER = 64, BLIND_TRANSFER = 65, SET_TRANSFER_CALL_CMD = 66,
        MERGE_PRIVATE_CMD = 67, MERGE_HOLD_CMD = 68, MERGE_CONSULT_CMD = 69
    }
}
