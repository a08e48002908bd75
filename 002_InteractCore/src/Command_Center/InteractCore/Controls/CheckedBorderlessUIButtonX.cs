/*
 * Provides a borderless, anti-aliased button whose hover and pressed colors differ depending on
 * whether it is checked. The constructor installs a private Office2007Renderer with its own color
 * table. SetColorTables seeds that table from the global renderer's table and theme colors, and
 * stores four checked and unchecked hover and press tables. Whenever Checked changes,
 * SetBackgroundColors swaps those stored tables into the table's Pressed and MouseOver entries.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.UI.Framework;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;

namespace Fensatix.Interact.UI
{
    public class CheckedBorderlessUIButtonX : UIButtonX
    {
        /// <summary>
        /// Hover and press tables for each check state, filled by SetColorTables and read by
        /// SetBackgroundColors. They stay null if SetColorTables returns early because the global
        /// renderer is not an Office2007Renderer.
        /// </summary>
        private LinearGradientColorTable _checkedMouseOver;
        protected LinearGradientColorTable checkedMouseOver { get { return _checkedMouseOver; } set { _checkedMouseOver = value; } }

        private LinearGradientColorTable _checkedPressed;
        protected LinearGradientColorTable checkedPressed { get { return _checkedPressed; } set { _checkedPressed = value; } }

        private LinearGradientColorTable _uncheckedMouseOver;
        protected LinearGradientColorTable uncheckedMouseOver { get { return _uncheckedMouseOver; } set { _uncheckedMouseOver = value; } }

        private LinearGradientColorTable _uncheckedPressed;
        protected LinearGradientColorTable uncheckedPressed { get { return _uncheckedPressed; } set { _uncheckedPressed = value; } }

        /// <summary>
        /// The border tables are assigned the same instances as the matching background tables in
        /// SetColorTables, so border and fill share one gradient.
        /// </summary>
        private LinearGradientColorTable _checkedMouseOverBorder;
        protected LinearGradientColorTable checkedMouseOverBorder { get { return _checkedMouseOverBorder; } set { _checkedMouseOverBorder = value; } }

        private LinearGradientColorTable _checkedPressedBorder;
        protected LinearGradientColorTable checkedPressedBorder { get { return _checkedPressedBorder; } set { _checkedPressedBorder = value; } }

        private LinearGradientColorTable _uncheckedMouseOverBorder;
        protected LinearGradientColorTable uncheckedMouseOverBorder { get { return _uncheckedMouseOverBorder; } set { _uncheckedMouseOverBorder = value; } }

        private LinearGradientColorTable _uncheckedPressedBorder;
        protected LinearGradientColorTable uncheckedPressedBorder { get { return _uncheckedPressedBorder; } set { _uncheckedPressedBorder = value; } }

        public CheckedBorderlessUIButtonX()
        {
            // InitializeComponent assigns Checked through the override before any renderer exists,
            // so SetBackgroundColors skips its work if that call reaches it.
            InitializeComponent();
            // Creates the renderer and color tables; from here on, Checked changes can recolor the
            // button.
            SetRenderer();

            this.AntiAlias = true;
        }

        public override bool Checked
        {
            get
            {
                return base.Checked;
            }
            set
            {
                // Only a real change recolors, so setting the same value repeatedly does not
                // trigger Invalidate.
                if (base.Checked != value)
                {
                    // Colors are swapped before the base value changes, so a repaint caused by the
                    // base setter already finds the new tables.
                    SetBackgroundColors(value, true);
                    base.Checked = value;
                }
            }
        }

        /// <summary>
        /// Sets the background color table for checked/unchecked.
        /// </summary>
        public virtual void SetBackgroundColors(bool isChecked, bool redraw = false)
        {
            // The cast assumes the Office2007Renderer installed by SetRenderer. Index 0 is the
            // only ButtonItemColors entry this class writes. For example, isChecked true puts
            // checkedPressed and checkedPressedBorder into the Pressed entry.
            if (Renderer != null)
            {
                var ct = ((Office2007Renderer)Renderer).ColorTable;
                ct.ButtonItemColors[0].Pressed.Background = isChecked ? checkedPressed : uncheckedPressed;
                ct.ButtonItemColors[0].Pressed.OuterBorder = isChecked ? checkedPressedBorder : uncheckedPressedBorder;

                ct.ButtonItemColors[0].MouseOver.Background = isChecked ? checkedMouseOver : uncheckedMouseOver;
                ct.ButtonItemColors[0].MouseOver.OuterBorder = isChecked ? checkedMouseOverBorder : uncheckedMouseOverBorder;

                if (redraw)
                {
                    Invalidate();
                }
            }
        }


        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Checked = false;
            this.ImageFixedSize = new System.Drawing.Size(24, 24);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sets up a custom renderer
        /// </summary>
        private void SetRenderer()
        {
            // Each button gets its own renderer and color table, so edits here do not change other
            // buttons that use the global renderer.
            var renderer = new Office2007Renderer();
            this.RenderMode = eRenderMode.Office2007;
            this.Renderer = renderer;

            var ct = new Office2007ColorTable();
            renderer.ColorTable = ct;
            SetColorTables(ct);
        }

        /// <summary>
        /// Sets the color tables to make this button look odd, but "cool"
        /// </summary>
        /// <param name="ct"></param>
        protected virtual void SetColorTables(Office2007ColorTable ct, bool redraw = false)
        {
            // The global renderer supplies the baseline colors. Without an Office2007 global
            // renderer, ct is left as constructed and the state tables are not built.
            var renderer = (DevComponents.DotNetBar.Rendering.GlobalManager.Renderer as Office2007Renderer);
            if (renderer == null) return;
            var colorTable = renderer.ColorTable;

            // Take a baseline from Light2007 for color values we're not doing
            ct.ButtonItemColors[0].Default = ColorTablePreparer.CopyButtonItemColorTable(colorTable.ButtonItemColors[0].Default);
            ct.ButtonItemColors[0].Disabled = colorTable.ButtonItemColors[0].Disabled;
            ct.ButtonItemColors[0].MouseOver = ColorTablePreparer.CopyButtonItemColorTable(colorTable.ButtonItemColors[0].MouseOver);
            ct.ButtonItemColors[0].Pressed = ColorTablePreparer.CopyButtonItemColorTable(colorTable.ButtonItemColors[0].Pressed);
            ct.LegacyColors.ItemDisabledText = colorTable.LegacyColors.ItemDisabledText;

            // Each state table is built from a single theme color.
            uncheckedMouseOver = new LinearGradientColorTable(ThemeSupport.ButtonMouseOver);
            uncheckedPressed = new LinearGradientColorTable(ThemeSupport.ButtonPressed);
            checkedMouseOver = new LinearGradientColorTable(ThemeSupport.ButtonSelectedMouseOver);
            checkedPressed = new LinearGradientColorTable(ThemeSupport.ButtonSelectedPressed);

            uncheckedMouseOverBorder = uncheckedMouseOver;
            uncheckedPressedBorder = uncheckedPressed;
            checkedMouseOverBorder = checkedMouseOver;
            checkedPressedBorder = checkedPressed;

            ct.ButtonItemColors[0].Default.Background = new LinearGradientColorTable(ThemeSupport.ButtonActive);
            ct.ButtonItemColors[0].Default.OuterBorder = new LinearGradientColorTable(ThemeSupport.ButtonActive);
            // A width of 0 means the unchecked resting state draws no outer border.
            ct.ButtonItemColors[0].Default.OuterBorderWidth = 0;
            ct.ButtonItemColors[0].Default.Text = ThemeSupport.CheckButtonText;

            ct.ButtonItemColors[0].Checked.Background = new LinearGradientColorTable(ThemeSupport.ButtonSelected);
            ct.ButtonItemColors[0].Checked.BottomBackgroundHighlight = null;
            ct.ButtonItemColors[0].Checked.InnerBorder = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[0].Checked.OuterBorder = new LinearGradientColorTable(ThemeSupport.ButtonSelected);
            // The checked resting state keeps a 1-pixel border in the same color as its fill.
            ct.ButtonItemColors[0].Checked.OuterBorderWidth = 1;
            ct.ButtonItemColors[0].Checked.Text = ThemeSupport.CheckButtonText;

            // Pressed and MouseOver start with the unchecked tables, and the final
            // SetBackgroundColors call corrects them for the current check state.
            ct.ButtonItemColors[0].Pressed.Background = uncheckedPressed;
            ct.ButtonItemColors[0].Pressed.InnerBorder = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[0].Pressed.InnerBorder = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[0].Pressed.OuterBorder = uncheckedPressed;
            ct.ButtonItemColors[0].Pressed.OuterBorderWidth = 0;
            // Pressed and hover text reuse the Default text color, so labels keep one color across
            // these states.
            ct.ButtonItemColors[0].Pressed.Text = ct.ButtonItemColors[0].Default.Text;

            ct.ButtonItemColors[0].MouseOver.Background = uncheckedMouseOver;
            ct.ButtonItemColors[0].MouseOver.OuterBorderWidth = 0;
            ct.ButtonItemColors[0].MouseOver.OuterBorder = uncheckedMouseOver;
            ct.ButtonItemColors[0].MouseOver.BottomBackgroundHighlight = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[0].MouseOver.Text = ct.ButtonItemColors[0].Default.Text;

            // Applies the current check state right away, so a button that is already checked
            // shows the checked hover and press colors.
            SetBackgroundColors(Checked, redraw);
        }
    }
}
