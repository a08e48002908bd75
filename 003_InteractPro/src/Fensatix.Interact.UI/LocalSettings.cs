using System;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Settings of this computer that other parts of the program change while the settings pages are open.
    /// </summary>
    public static class LocalSettings
    {
        private static bool syncUpdatesEnabled = true;

        /// <summary>Raised when a local setting changed</summary>
        public static event EventHandler SettingsChanged;

        /// <summary>Whether synchronization updates may be turned on here (off while another device controls them)</summary>
        public static bool SyncUpdatesEnabled
        {
            get { return syncUpdatesEnabled; }
            set
            {
                if (syncUpdatesEnabled == value)
                    return;
                syncUpdatesEnabled = value;
                SettingsChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
