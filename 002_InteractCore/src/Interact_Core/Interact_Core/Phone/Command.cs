namespace Fensatix.Interact.Phone
{
    public enum Command
    {
        AuthResponse = 0, // server_phone_cmd_index (equate value to those in server_phone_cmd_index)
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
        Unknown = 239
    }
}
