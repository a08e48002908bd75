using Fensatix.Interact.UI;

namespace Singletons
{
    // Static forwarders of the call history menu: what a history entry allows, and the caption of an audio item.

    /// <summary>entry.Parkable: the entry's call may be put on hold (parked) from the menu</summary>
    internal static class InstanceHolder0455
    {
        public static bool Invoke(CallHistoryEntry entry)
        {
            return entry != null && entry.Parkable;
        }
    }

    /// <summary>UIStrings.Volume_Handset, the caption of the speak-also (handset) audio item</summary>
    internal static class InstanceHolder1364
    {
        public static string GetText()
        {
            return UIStrings.Volume_Handset;
        }
    }
}
