namespace Fensatix.Interact.Phone
{
    // only the first 33 states are valid on the phone
    public enum CallCmdIndex
    {
        CancelOperation = -3,
        DisplayOnly = -2,
        NoCmd = -1,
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
        BlindXferCmd,
        AttendedXferCmd,
        DropOutXferCmd,
        EndConferenceCmd,
        XferTryAgainCmd,
        VMXferCmd,
        MyVMXferCmd,
        DialCmd,
        MuteCallCmd,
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
        SuperviseWhisperCmd
    };
}
