namespace Fensatix.Interact.UI
{
    /// <summary>
    /// What the main window does when one of its bars changes focus.
    /// </summary>
    public static class MainForm
    {
        /// <summary>
        /// A bar lost the focus: an auto-hidden bar slides away once the focus has left it.
        /// </summary>
        public static void lostFocus(BrandedBar bar)
        {
            if (bar.AutoHide && !bar.ContainsFocus)
                bar.AutoHideVisible = false;
        }
    }
}
