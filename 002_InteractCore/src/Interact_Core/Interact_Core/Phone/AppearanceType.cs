using Fensatix.Interact.Data;
using System.Collections.Generic;

namespace Fensatix.Interact.Phone
{
    // enum values are sent between PCP and Phone. Don't change order!
    public enum AppearanceType
    {
        Invalid = 0,
        Owner,
        Call,
        Line,
        Monitor,
        Queue,
        Acd,
        Shared,
        Bluetooth,
        // names other callers use
        CALL = Call, LINE = Line, MONITOR = Monitor, QUEUE = Queue, ACD = Acd, SHARED = Shared, BLUETOOTH = Bluetooth,
        CallQueues = Queue, Extensions = Call, Lights = Monitor, OutsideLines = Line, ParkSlots = 9, RingGroups = 10
    }
}
