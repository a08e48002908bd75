namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Whether the PC may sleep while Interact runs. Above DoNotSleep the PC is kept awake;
    /// at Continuous the display stays on too.
    /// </summary>
    public enum SleepMode
    {
        /// <summary>the PC may sleep</summary>
        SleepAllow = 0,
        DoNotSleep = SleepAllow,
        /// <summary>the PC stays awake, the display may turn off</summary>
        SleepNeverN = 1,
        /// <summary>the PC and its display stay on</summary>
        SleepNeverY = 2,
        Continuous = SleepNeverY
    }
}
