using Fensatix.Interact.UI;

namespace Singletons
{
    /// <summary>
    /// Texts of the notification check boxes of the contact call menu.
    /// </summary>
    internal static class Message
    {
        /// <summary>"Notify me when a call is parked for this contact"</summary>
        public static string DisplayContactParkedCallCheckbox => UIStrings.Context_NotifyMeOnPark;

        /// <summary>"Notify me when this contact is available"</summary>
        public static string DisplayContactAvailableCheckbox => UIStrings.Context_NotifyAvailable;
    }
}
