using System.Drawing;

namespace Fensatix.Interact.UI.Theming
{
    /// <summary>
    /// The colours of the light theme by their design names.
    /// </summary>
    public static class Colors
    {
        public static class Light
        {
            public static Color C02_Layer_1_White_Primary() => Color.White;
            public static Color C17_Layer_1_Neutral_Border() => Color.FromArgb(225, 225, 225);
            public static Color C18_Alert_Red_Text() => Color.FromArgb(197, 15, 31);
        }
    }
}
