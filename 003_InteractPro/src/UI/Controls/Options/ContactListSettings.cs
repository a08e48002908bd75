using System;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Display choices of the contact list.
    /// </summary>
    public static class ContactListSettings
    {
        private static bool hideOffline;

        /// <summary>Raised when a choice changed</summary>
        public static event EventHandler Changed;

        /// <summary>Whether offline contacts are hidden from the list</summary>
        public static bool HideOffline
        {
            get { return hideOffline; }
            set
            {
                if (hideOffline == value)
                    return;
                hideOffline = value;
                Changed?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
