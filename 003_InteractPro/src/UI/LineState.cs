/*
 * Lists line states 0 to 8 with aliases; Unknown equals Invalid at 0, so a switch cannot use both
 * names as case labels.
 */
namespace Fensatix.Interact.UI
{
    public enum LineState
    {
        Unknown = Invalid,
        Invalid = 0,
        Idle = 1,
        InUseThisStation = 2,
        InUseOtherStation = 3,
        RingingThisStation = 4,
        RingingOtherStation = 5,
        Parked = 6,
        OnHold = 7,
        NotAvailable = 8,
        Available = Idle,
        InUse = InUseThisStation,
        Connected = InUseThisStation,
        Disabled = InUseOtherStation
    }
}
