using System.Drawing;
using Fensatix.Interact.UI;

namespace Singletons
{
    // Static forwarders of the parked calls tool panel: the pictures of its filter buttons and its tooltip markup.

    /// <summary>The picture of the "parked by me" filter button</summary>
    internal static class PrimaryIconSet
    {
        public static Image Get()
        {
            return PlaceholderArt.GetImage("ParkedCallsPersonal", 16);
        }
    }

    /// <summary>The picture of the "all parked" filter button</summary>
    internal static class WillowMarker
    {
        public static Image Get()
        {
            return PlaceholderArt.GetImage("ParkedCallsGroup", 16);
        }
    }

    /// <summary>ThemeSupport.HtmlFontColor(color, text): the text in the colour, as tooltip markup</summary>
    internal static class InstanceHolder0342
    {
        public static string Get(Color color, string text)
        {
            return ThemeSupport.HtmlFontColor(color, text);
        }
    }
}
