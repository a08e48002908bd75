namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Public, Private, and Bridged
    /// </summary>
    public enum HoldState
    {
        Public = 0,
        Private,
        Bridged,
        Unknown = 0xFF
    };
}
