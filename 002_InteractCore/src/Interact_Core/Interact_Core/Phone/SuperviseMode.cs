namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// How a supervisor joins a call (and which calls a supervise appearance covers)
    /// </summary>
    public enum SuperviseMode
    {
        None = 0,
        NONE = None,
        NotSet = None,
        SingleLine = 1,
        Agent = 2,
        Queue = 3,
        Monitor = 4,
        WATCH = Monitor,
        Barge = 5,
        WINK = Barge,
        Whisper = 6,
        WHISPER = Whisper
    }
}
