/*
 * A toggle-style DotNetBar button that draws itself with its own Office2007Renderer and color
 * table instead of the global one, so its hover and press colors can differ by checked state. The
 * constructor first sets an unchecked start state and then builds the renderer. SetColorTables
 * seeds the private OrangeWithBackground tables from the global Office 2007 renderer, overrides
 * them with ThemeSupport colors, and fills eight fields with checked and unchecked fills and
 * borders. Whenever Checked flips, SetBackgroundColors swaps those field tables into the Pressed
 * and MouseOver states.
 */
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;

namespace Fensatix.Interact.UI
{
    public class CheckedDNDButtonX : UIButtonX
    {
        public CheckedDNDButtonX()
        {
            // Runs before any renderer exists; it writes base.Checked directly, so the override
            // below is skipped and no color swap is attempted yet.
            InitializeComponent();
            // Ends by calling SetBackgroundColors with the current Checked value (false), so the
            // unchecked hover and press tables start in place.
            InitializeRenderer();
            AntiAlias = false;
        }

        /// <summary>
        /// These eight tables are filled only by SetColorTables. If the global renderer is not an
        /// Office2007Renderer they stay null, and SetBackgroundColors would then write those nulls
        /// into the color table.
        /// </summary>
        protected LinearGradientColorTable checkedMouseOver { get; set; } = null;
        protected LinearGradientColorTable checkedPressed { get; set; } = null;
        protected LinearGradientColorTable uncheckedMouseOver { get; set; } = null;
        protected LinearGradientColorTable uncheckedPressed { get; set; } = null;
        protected LinearGradientColorTable checkedMouseOverBorder { get; set; } = null;
        protected LinearGradientColorTable checkedPressedBorder { get; set; } = null;
        protected LinearGradientColorTable uncheckedMouseOverBorder { get; set; } = null;
        protected LinearGradientColorTable uncheckedPressedBorder { get; set; } = null;


        public override bool Checked
        {
            get => base.Checked;
            set
            {
                // Assigning the value already held does nothing, so the tables are not rewritten
                // needlessly.
                if (base.Checked != value)
                {
                    // The tables are swapped before the base state changes. redraw is false, so no
                    // Invalidate is issued from here.
                    SetBackgroundColors(value, false);
                    base.Checked = value;
                }
            }
        }

        /// <summary>
        /// When Renderer is set, it must be an Office2007Renderer, or the cast throws. For
        /// isChecked true, Pressed gets the FensatixYellow fill and MouseOver gets the
        /// BlfDndHighlightColor fill, both with TrimShade3 borders. For false, they get
        /// ButtonPressed and ButtonMouseOver fills with BaseShade8 and TrimShade4 borders.
        /// </summary>
        public virtual void SetBackgroundColors(bool isChecked, bool redraw = false)
        {
            if (Renderer != null)
            {
                var ct = ((Office2007Renderer)Renderer).ColorTable;
                ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed.Background = isChecked ? checkedPressed : uncheckedPressed;
                ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed.OuterBorder = isChecked ? checkedPressedBorder : uncheckedPressedBorder;
                ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].MouseOver.Background = isChecked ? checkedMouseOver : uncheckedMouseOver;
                ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].MouseOver.OuterBorder = isChecked ? checkedMouseOverBorder : uncheckedMouseOverBorder;
                if (redraw)
                    Invalidate();
            }
        }
        /// <summary>
        /// The 30x26 image size is set inside SuspendLayout and ResumeLayout(false), so no layout
        /// pass is forced here.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            base.Checked = false;
            this.ImageFixedSize = new System.Drawing.Size(30, 26);
            ResumeLayout(false);
        }

        /// <summary>
        /// Custom render mode makes the control use this Renderer. Each instance gets a new color
        /// table, so changes here do not reach other buttons.
        /// </summary>
        private void InitializeRenderer()
        {
            var r = new Office2007Renderer();
            RenderMode = eRenderMode.Custom;
            Renderer = r;
            var c = new Office2007ColorTable();
            r.ColorTable = c;
            SetColorTables(c);
        }
        protected virtual void SetColorTables(Office2007ColorTable ct, bool redraw = false)
        {
            var renderer = (GlobalManager.Renderer as Office2007Renderer);
            // Without an Office 2007 global renderer, ct is left untouched and the state fields
            // stay null.
            if (renderer == null)
            {
                return;
            }
            Office2007ColorTable gt = renderer.ColorTable;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Default = Framework.ColorTablePreparer.CopyButtonItemColorTable(gt.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Default);
            // Disabled is assigned as is rather than passed through CopyButtonItemColorTable, so
            // this color table and the global one hold the same Disabled object.
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Disabled = gt.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Disabled;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].MouseOver = Framework.ColorTablePreparer.CopyButtonItemColorTable(gt.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].MouseOver);
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed = Framework.ColorTablePreparer.CopyButtonItemColorTable(gt.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed);
            ct.LegacyColors.ItemDisabledText = gt.LegacyColors.ItemDisabledText;

            // Only the fields are set here; they take effect through the Pressed and MouseOver
            // assignments below and through SetBackgroundColors.
            uncheckedMouseOver = new LinearGradientColorTable(ThemeSupport.ButtonMouseOver);
            uncheckedPressed = new LinearGradientColorTable(ThemeSupport.ButtonPressed);
            checkedMouseOver = new LinearGradientColorTable(ThemeSupport.BlfDndHighlightColor);
            checkedPressed = new LinearGradientColorTable(ThemeSupport.FensatixYellow);
            uncheckedMouseOverBorder = new LinearGradientColorTable(ThemeSupport.TrimShade4);
            uncheckedPressedBorder = new LinearGradientColorTable(ThemeSupport.BaseShade8);
            checkedMouseOverBorder = new LinearGradientColorTable(ThemeSupport.TrimShade3);
            checkedPressedBorder = new LinearGradientColorTable(ThemeSupport.TrimShade3);

            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Default.Background = new LinearGradientColorTable(ThemeSupport.ButtonActive);
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Default.OuterBorder = new LinearGradientColorTable(ThemeSupport.TrimShade4);
            // Outer borders are 2 wide in the default and hover states and 3 wide in the checked
            // and pressed states.
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Default.OuterBorderWidth = 2;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Default.Text = ThemeSupport.WhiteText;

            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Checked.Background = new LinearGradientColorTable(ThemeSupport.BlfDndColor);
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Checked.BottomBackgroundHighlight = null;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Checked.InnerBorder = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Checked.OuterBorder = new LinearGradientColorTable(ThemeSupport.TrimShade3);
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Checked.OuterBorderWidth = 3;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Checked.Text = ThemeSupport.WhiteText;

            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed.Background = uncheckedPressed;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed.InnerBorder = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed.InnerBorder = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed.OuterBorder = new LinearGradientColorTable(ThemeSupport.BaseShade8);
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed.OuterBorderWidth = 3;
            // Reuses the WhiteText assigned to Default.Text above, so that assignment must come
            // first.
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Pressed.Text = ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Default.Text;

            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].MouseOver.Background = uncheckedMouseOver;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].MouseOver.OuterBorderWidth = 2;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].MouseOver.OuterBorder = new LinearGradientColorTable(ThemeSupport.TrimShade4);
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].MouseOver.BottomBackgroundHighlight = LinearGradientColorTable.Empty;
            ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].MouseOver.Text = ct.ButtonItemColors[nameof(eButtonColor.OrangeWithBackground)].Default.Text;
            
            // Reapplies the state-specific tables. This replaces the Pressed and MouseOver
            // backgrounds and outer borders set just above with the field instances that match the
            // current Checked value.
            SetBackgroundColors(Checked, redraw);

        }
    }
}
