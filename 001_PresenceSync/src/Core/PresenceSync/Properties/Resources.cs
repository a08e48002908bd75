using System.Drawing;
using System.Globalization;
using System.Resources;

namespace OutlookPresenceSyncAddIn.Properties
{
    /// <summary>
    /// The add-in's resources: strings from Resources.resx, images as blank placeholders of their size.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("OutlookPresenceSyncAddIn.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string FensatixPresenceMenuCaption => ResourceManager.GetString("FensatixPresenceMenuCaption", Culture);

        internal static string FensatixPresenceGroupCaption => ResourceManager.GetString("FensatixPresenceGroupCaption", Culture);

        internal static string Error_Initialization => ResourceManager.GetString("Error_Initialization", Culture);

        internal static string DefaultSelectionLabel => ResourceManager.GetString("DefaultSelectionLabel", Culture);

        internal static string DefaultSelectionScreentip => ResourceManager.GetString("DefaultSelectionScreentip", Culture);

        internal static string DefaultSelectionSupertip => ResourceManager.GetString("DefaultSelectionSupertip", Culture);

        internal static Bitmap fensatix_16 => new Bitmap(16, 16);

        internal static Bitmap presence_32 => new Bitmap(32, 32);
    }
}
