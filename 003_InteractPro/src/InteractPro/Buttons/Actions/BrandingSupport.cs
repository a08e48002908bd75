using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The branded icons.
    /// </summary>
    public static class BrandingSupport
    {
        /// <summary>The icon of the program in the notification area</summary>
        public static Icon TrayIcon => UIResource.Interact_Tray;

        /// <summary>The icon of the program while all is well</summary>
        public static Icon MainIcon => UIResource.Interact;

        /// <summary>The icon of the program while something needs attention</summary>
        public static Icon WarningIcon => UIResource.Validator;
    }
}
