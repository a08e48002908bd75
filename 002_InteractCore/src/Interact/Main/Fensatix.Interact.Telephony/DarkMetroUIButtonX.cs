/*
 * Gives all instances of this Metro button one shared Office2007Renderer with its own color table,
 * so these buttons can be colored apart from the global renderer. The first constructor call
 * creates the renderer under a lock. It then builds a new table from the button, menu and
 * check-box colors of the global Office2007 renderer, and overwrites the Metro state backgrounds,
 * borders and text with theme colors. Later instances only reuse that renderer, and the table is
 * not rebuilt.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;

namespace Fensatix.Interact.UI
{
    /// <summary>This wrapper is necessary to workaround a bug in DotNetBar where ColorTable settings that
    /// reference the System ColorTable will result in the color Black being drawn even if the user
    /// has turned on high-contrast mode (Classic).  This ColorTable assignment allows us to have
    /// different background and foreground colors for buttons like other Office2007 colored Forms
    /// do not.</summary>
    public class DarkMetroUIButtonX : MetroUIButtonX
    {
        /// <summary>
        /// Static, so it is shared by this class and any subclass. It is set by the first
        /// constructor call and then assigned as the Renderer of every instance.
        /// </summary>
        private static Office2007Renderer ButtonRenderer { get; set; }
        private static bool ColorTableInitialized { get; set;}
        private static object initializeLock = new object();

        public DarkMetroUIButtonX()
        {
            // The lock makes the null check and the one-time table build a single step when
            // buttons are created on several threads at once.
            lock (initializeLock)
            {
                if (ButtonRenderer == null)
                    ButtonRenderer = new Office2007Renderer();

                RenderMode = eRenderMode.Custom;
                Renderer = ButtonRenderer;

                // The table is built only for the first instance, so a setColorTableValues
                // override takes effect only when it belongs to the first button constructed.
                if (!ColorTableInitialized)
                {
                    var ct = new Office2007ColorTable();
                    initializeColorTable(ct);
                    ButtonRenderer.ColorTable = ct;
                    ColorTableInitialized = true;
                }
            }
        }

        private void initializeColorTable(Office2007ColorTable ct)
        {
            // If the global renderer is not an Office2007Renderer, this returns before
            // setColorTableValues runs. The constructor still installs the new, unfilled table and
            // marks it initialized.
            var office2007Renderer = GlobalManager.Renderer as Office2007Renderer;
            if (office2007Renderer == null)
                return;

            var gct = office2007Renderer.ColorTable;
            // Default, MouseOver, Pressed and Expanded go through CopyButtonItemColorTable because
            // setColorTableValues later changes their members. Disabled and the Docked states are
            // taken straight from the global table and are not changed here.
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Default = Fensatix.Interact.UI.Framework.ColorTablePreparer.CopyButtonItemColorTable(gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Default);
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Disabled = gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Disabled;
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].MouseOver = Fensatix.Interact.UI.Framework.ColorTablePreparer.CopyButtonItemColorTable(gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].MouseOver);
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Pressed = Fensatix.Interact.UI.Framework.ColorTablePreparer.CopyButtonItemColorTable(gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Pressed);
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Expanded = Fensatix.Interact.UI.Framework.ColorTablePreparer.CopyButtonItemColorTable(gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Expanded);
            // Expanded keeps the global table's Background object rather than the one in the copy.
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Expanded.Background = gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Expanded.Background;

            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Docked].Default = gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Docked].Default;
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Docked].Disabled = gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Docked].Disabled;
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Docked].MouseOver = gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Docked].MouseOver;
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Docked].Pressed = gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Docked].Pressed;
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Docked].Expanded = gct.ButtonItemColors[Office2007ButtonItemStateColorTable.Docked].Expanded;
            ct.Menu = gct.Menu;
            ct.CheckBoxItem = gct.CheckBoxItem;

            setColorTableValues(ct);
        }

        /// <summary>
        /// Runs once, after the state copies are in place, so these changes land on the copied
        /// tables.
        /// </summary>
        protected virtual void setColorTableValues(Office2007ColorTable ct)
        {
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Pressed.Background = new LinearGradientColorTable(ThemeSupport.ButtonPressed);
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].MouseOver.Background = new LinearGradientColorTable(ThemeSupport.ButtonMouseOver);
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Default.Background = new LinearGradientColorTable(ThemeSupport.ButtonActive);
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Default.OuterBorder = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Default.OuterBorderWidth = 0;
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Default.Text = ThemeSupport.WhiteText;

            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Pressed.OuterBorderWidth = 0;
            // Pressed and MouseOver reuse the Default text color, so the Default text assignment
            // above must run first.
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Pressed.Text = ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Default.Text;
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].MouseOver.OuterBorderWidth = 0;
            // The chained assignment clears both the outer and the inner border of the MouseOver
            // state.
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].MouseOver.OuterBorder = ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].MouseOver.InnerBorder = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].MouseOver.BottomBackgroundHighlight = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].MouseOver.Text = ct.ButtonItemColors[Office2007ButtonItemStateColorTable.Metro].Default.Text;
        }
    }
}
