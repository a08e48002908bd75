namespace Fensatix.Interact.BLF
{
    /// <summary>
    /// The levels the BLF connections write the trace at, by the names of Common.Logging's levels
    /// (whose own enum this build cannot read: its assembly is built against a portable mscorlib).
    /// </summary>
    public enum LogLevel
    {
        All,
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
        Off
    }
}
