namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Audio device kinds of the softphone (sent in the WispDeviceType tag)
    /// </summary>
    public enum WispDeviceType
    {
        Unknown = 0,
        Handset = 1,
        HandsetSpeaker = 2,
        Headset = 3,
        OnBoardSpeaker = 4,
        Internal = 5,
        MultimediaIn = 6,
        MultimediaOut = 7,
        VoiceIn = 8,
        Out = 9,
        DEVICE_RECORD_INDEX = 10,
        DIS_DEVICE = 11
    }
}
