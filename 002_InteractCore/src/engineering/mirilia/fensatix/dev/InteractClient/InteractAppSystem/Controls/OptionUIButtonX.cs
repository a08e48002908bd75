/*
 * Gives each option button its own Office 2007 renderer and color table, filled from the global
 * renderer's table so the button starts from the application-wide button colors. The constructor
 * attaches a new table to a custom renderer and then fills it. The fill takes the Item and
 * MenuStrip button states and the menu gradients from the global table, sets the disabled text
 * color from the theme, and then clears the menu side borders and the outer borders of four Item
 * states.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using Fensatix.Interact.UI.Framework;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// This is an option button with some customizations for option buttons.
    /// </summary>
    public class OptionUIButtonX : MetroUIButtonX
    {
        /// <summary>
        /// The default constructor.
        /// </summary>
        public OptionUIButtonX()
            : base()
        {
            // Set the renderer and its color table.
            Office2007Renderer renderer = new Office2007Renderer();
            // With eRenderMode.Custom the button draws with its own Renderer property, which is
            // set on the next line.
            RenderMode = eRenderMode.Custom;
            Renderer = renderer;
            Office2007ColorTable colortable = new Office2007ColorTable();
            renderer.ColorTable = colortable;
            // The table is attached to the renderer before it is filled, so the renderer sees
            // every entry written below.
            ColorWindowsOptionButton(colortable);
        }

        /// <summary>
        /// Color a copy of the Windows button colors
        /// </summary>
        private void ColorWindowsOptionButton(Office2007ColorTable colortable)
        {
            Office2007Renderer render = GlobalManager.Renderer as Office2007Renderer;

            // When the global renderer is not an Office2007Renderer, the new table keeps its
            // constructor defaults and only the render mode change above applies.
            if (render == null)
                return;

            Office2007ColorTable windowsTable = render.ColorTable;

            //Button Text
            colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Default =
                ColorTablePreparer.CopyButtonItemColorTable(windowsTable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Default);
            // Each state entry of the local table is replaced by what CopyButtonItemColorTable
            // returns for the matching entry of the global table: Default above, then Disabled,
            // MouseOver, Pressed and Expanded.
            colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Disabled =
                ColorTablePreparer.CopyButtonItemColorTable(windowsTable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Disabled);
            colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].MouseOver =
                ColorTablePreparer.CopyButtonItemColorTable(windowsTable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].MouseOver);
            colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Pressed =
                ColorTablePreparer.CopyButtonItemColorTable(windowsTable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Pressed);
            colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Expanded =
                ColorTablePreparer.CopyButtonItemColorTable(windowsTable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Expanded);

            //Menu Strip
            colortable.ButtonItemColors[Windows7ColorController.ButtonPart.MenuStrip].Default =
                ColorTablePreparer.CopyButtonItemColorTable(windowsTable.ButtonItemColors[Windows7ColorController.ButtonPart.MenuStrip].Default);
            // The same five states are filled for the MenuStrip part, whose borders are not
            // cleared below.
            colortable.ButtonItemColors[Windows7ColorController.ButtonPart.MenuStrip].Disabled =
                ColorTablePreparer.CopyButtonItemColorTable(windowsTable.ButtonItemColors[Windows7ColorController.ButtonPart.MenuStrip].Disabled);
            colortable.ButtonItemColors[Windows7ColorController.ButtonPart.MenuStrip].MouseOver =
                ColorTablePreparer.CopyButtonItemColorTable(windowsTable.ButtonItemColors[Windows7ColorController.ButtonPart.MenuStrip].MouseOver);
            colortable.ButtonItemColors[Windows7ColorController.ButtonPart.MenuStrip].Pressed =
                ColorTablePreparer.CopyButtonItemColorTable(windowsTable.ButtonItemColors[Windows7ColorController.ButtonPart.MenuStrip].Pressed);
            colortable.ButtonItemColors[Windows7ColorController.ButtonPart.MenuStrip].Expanded =
                ColorTablePreparer.CopyButtonItemColorTable(windowsTable.ButtonItemColors[Windows7ColorController.ButtonPart.MenuStrip].Expanded);

            // The disabled text color comes from the theme, not from the global table.
            colortable.LegacyColors.ItemDisabledText = ThemeSupport.DisabledButtonText;
            // The menu background and side gradients are taken from the global table, while both
            // side borders are set to Empty.
            colortable.Menu.Background = ColorTablePreparer.CopyLinearGradientColorTable(windowsTable.Menu.Background);
            colortable.Menu.Side = ColorTablePreparer.CopyLinearGradientColorTable(windowsTable.Menu.Side);
            colortable.Menu.SideBorder = DevComponents.DotNetBar.Rendering.LinearGradientColorTable.Empty;
            colortable.Menu.SideBorderLight = DevComponents.DotNetBar.Rendering.LinearGradientColorTable.Empty;

           // Runs after the state entries above were replaced, so these edits apply to the new
           // entries instead of being overwritten. Setting the gradient to Empty and the width to
           // 0 leaves no outer border for Default, MouseOver, Pressed and Disabled.
           colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Default.OuterBorder = DevComponents.DotNetBar.Rendering.LinearGradientColorTable.Empty;
           colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Default.OuterBorderWidth = 0;
           colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].MouseOver.OuterBorder = DevComponents.DotNetBar.Rendering.LinearGradientColorTable.Empty;
           colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].MouseOver.OuterBorderWidth = 0;
           colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Pressed.OuterBorder = DevComponents.DotNetBar.Rendering.LinearGradientColorTable.Empty;
           colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Pressed.OuterBorderWidth = 0;
           // Expanded is not in this list, so an expanded Item keeps the outer border taken from
           // the global table.
           colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Disabled.OuterBorder = DevComponents.DotNetBar.Rendering.LinearGradientColorTable.Empty;
           colortable.ButtonItemColors[Windows7ColorController.ButtonPart.Item].Disabled.OuterBorderWidth = 0;
        }
    }
}
