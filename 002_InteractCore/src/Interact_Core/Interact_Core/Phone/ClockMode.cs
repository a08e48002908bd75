namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// <see cref="System.Enum"/> of clock modes supported.
    /// </summary>
    /// <remarks>Don't change values, they reflect those defined in server side idl_structs.h (CLOCK_MODE_*)</remarks>
    public enum ClockMode
    {
        Off = 0,
        TwelveHour = 1,
        TwentyFourHour = 2
    }
}
