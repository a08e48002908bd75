/*
 * Hold states 0 to 5, with Unknown at 255; NotOnHold is an alias of Public, so 0 reads as either
 * name.
 */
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
        NotOnHold = Public, LocalHold = 3, RemoteHold = 4, HoldExclusive = Private, HoldToneOnly = 5, LOCAL = LocalHold, REMOTE = RemoteHold, PRIVATE = Private,
        Unknown = 0xFF
    };
}
