/*
 * Lists line display states numbered 0 to 3; Unknown is the default.
 */
namespace Fensatix.Interact.UI
{
    public enum LineDisplayState
    {
        Unknown,
        Idle,
        Ringing,
        InUse
    }
}
