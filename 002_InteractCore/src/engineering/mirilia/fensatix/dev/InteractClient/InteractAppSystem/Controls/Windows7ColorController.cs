
namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Names of the Windows 7 colour tables the option buttons copy and recolour.
    /// </summary>
    public static class Windows7ColorController
    {
        public static class ButtonPart
        {
            /// <summary>The colour table of ordinary button items</summary>
            public const string Item = "Windows7Item";
            /// <summary>The colour table of buttons on a menu strip</summary>
            public const string MenuStrip = "Windows7MenuStrip";
        }
    }
}
