using Fensatix.Interact.Logic;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// ACD Status of Busy
    /// </summary>
    public enum ACDBusyStatus
    {
        Success = 0,
        NotLoggedIn,
        NotAllowed,
        OutOfRange      // SetBusy reason out of range
    }
}
