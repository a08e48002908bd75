/*
 * Audio device identifiers. None through Bluetooth are fixed at 0 to 7, and the unassigned names
 * after them continue from Unknown (8) to WispVoice (15).
 */
using Fensatix.Interact.Logic;

namespace Fensatix.Interact.Phone
{
    public enum AudioDevice
    {
        None = 0,
        Handset = 1,
        Headset = 2,
        Speaker = 3,
        Ringer = 4,
        Paging = 5,
        Intercom = 6,
        Bluetooth = 7,
        Unknown, Common, CommonHeadset, Display, DisplayHeadset, Notifications, WispData, WispVoice
    }
}
