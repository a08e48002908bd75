using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI.Framework
{
    /// <summary>
    /// Keys of the button colour tables the theme fills in (see ColorTablePreparer).
    /// </summary>
    public static class Helpers
    {
        /// <summary>The table of menu items: the default colour table of a button item</summary>
        public static readonly string MenuColorKey = eButtonColor.Orange.ToString();

        /// <summary>The "Button_BackTab" menu style</summary>
        public const string buttonItemKey = "Button_BackTab";

        /// <summary>The line appearance softkeys</summary>
        public const string lineAppearanceButtonItemKey = "LineAppearanceButton";
    }
}
