namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Ring type setting for calls: CONFIG keeps the ring type the phone reports for the call.
    /// </summary>
    public enum CallRingType
    {
        CONFIG = 0,
    }
}
