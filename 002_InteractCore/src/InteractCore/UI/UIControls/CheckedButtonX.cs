/*
 * Makes a toggle button with its own Office 2007 renderer and color table, seeded from the global
 * renderer's button colors and then recolored from ThemeSupport. The constructor calls
 * InitializeRenderer, which installs the renderer and calls SetColorTables. SetColorTables fills
 * the table and the eight gradient properties. The table has one Pressed and one MouseOver state,
 * so SetBackgroundColors swaps the checked or unchecked gradients into them, and the Checked
 * setter calls it on every change.
 */
using DevComponents.DotNetBar.Rendering;

namespace Fensatix.Interact.UI
{
	public class CheckedUIButtonX : UIButtonX
	{
		public CheckedUIButtonX()
		{
            InitializeComponent();
            InitializeRenderer();
			this.AntiAlias = true;
		}

		/// <summary>
		/// Background gradients that SetColorTables fills and SetBackgroundColors swaps into the
		/// Pressed and MouseOver states.
		/// </summary>
		protected LinearGradientColorTable checkedMouseOver { get; set; }
		protected LinearGradientColorTable checkedPressed { get; set; }
		protected LinearGradientColorTable uncheckedMouseOver { get; set; }
		protected LinearGradientColorTable uncheckedPressed { get; set; }

		/// <summary>
		/// Outer border gradients for the same checked or unchecked, hover or pressed combinations.
		/// </summary>
		protected LinearGradientColorTable checkedMouseOverBorder { get; set; }
		protected LinearGradientColorTable checkedPressedBorder { get; set; }
		protected LinearGradientColorTable uncheckedMouseOverBorder { get; set; }
		protected LinearGradientColorTable uncheckedPressedBorder { get; set; }

		public override bool Checked
		{
			get { return base.Checked; }
			set
			{
				// Only a real change recolors and redraws, and the new gradients are in the table
				// before the base stores the value.
				if (base.Checked != value)
				{
					SetBackgroundColors(value, true);
					base.Checked = value;
				}
			}
		}

		/// <summary>
		/// Sets slot 0's Pressed and MouseOver background and outer border only; Default and
		/// Checked keep what SetColorTables gave them. For example, isChecked true puts
		/// checkedPressed into Pressed.Background.
		/// </summary>
		public virtual void SetBackgroundColors(bool isChecked, bool redraw = false)
		{
			if (this.Renderer != null)
			{
				// Needs Renderer to be an Office2007Renderer, as InitializeRenderer sets it; any
				// other renderer makes this cast throw.
				Office2007ColorTable ct = ((Office2007Renderer) Renderer).ColorTable;
				ct.ButtonItemColors[0].Pressed.Background = isChecked ? checkedPressed : uncheckedPressed;
				ct.ButtonItemColors[0].Pressed.OuterBorder = isChecked ? checkedPressedBorder : uncheckedPressedBorder;
				ct.ButtonItemColors[0].MouseOver.Background = isChecked ? checkedMouseOver : uncheckedMouseOver;
				ct.ButtonItemColors[0].MouseOver.OuterBorder = isChecked ? checkedMouseOverBorder : uncheckedMouseOverBorder;
                // The Checked setter passes true here, while SetColorTables passes its own flag,
                // false by default.
                if (redraw)
                {
				    Invalidate();
                }
			}
		}

        private void InitializeComponent()
		{
			SuspendLayout();
			Checked = false;
			ImageFixedSize = new System.Drawing.Size(16, 16);
			ResumeLayout(false);
		}
        private void InitializeRenderer()
        {
			Office2007Renderer renderer = new Office2007Renderer();
			// Custom mode makes the button draw with the Renderer assigned on the next line.
			RenderMode = DevComponents.DotNetBar.eRenderMode.Custom;
			Renderer = renderer;
			
			Office2007ColorTable ct = new Office2007ColorTable();
			renderer.ColorTable = ct;

			SetColorTables(ct);
		}

		protected virtual void SetColorTables(Office2007ColorTable ct, bool redraw = false)
		{
			Office2007Renderer globalRenderer = GlobalManager.Renderer as Office2007Renderer;
			// Without an Office 2007 global renderer nothing is filled in, and the eight gradient
			// properties stay unset.
			if (globalRenderer == null) return;


			Office2007ColorTable globalColorTable = globalRenderer.ColorTable;

			// Default, MouseOver and Pressed go through ColorTablePreparer, while Disabled and the
			// disabled text color are assigned straight from the global table.
			ct.ButtonItemColors[0].Default = Fensatix.Interact.UI.Framework.ColorTablePreparer.CopyButtonItemColorTable(globalColorTable.ButtonItemColors[0].Default);
			ct.ButtonItemColors[0].Disabled = globalColorTable.ButtonItemColors[0].Disabled;
			ct.ButtonItemColors[0].MouseOver = Fensatix.Interact.UI.Framework.ColorTablePreparer.CopyButtonItemColorTable(globalColorTable.ButtonItemColors[0].MouseOver);
			ct.ButtonItemColors[0].Pressed = Fensatix.Interact.UI.Framework.ColorTablePreparer.CopyButtonItemColorTable(globalColorTable.ButtonItemColors[0].Pressed);
            

			ct.LegacyColors.ItemDisabledText = globalColorTable.LegacyColors.ItemDisabledText;

			// The unchecked pair is applied below, and the final SetBackgroundColors call picks
			// the pair that matches Checked.
			uncheckedMouseOver = new LinearGradientColorTable(ThemeSupport.ButtonMouseOver);
			uncheckedPressed = new LinearGradientColorTable(ThemeSupport.ButtonPressed);
			checkedMouseOver = new LinearGradientColorTable(ThemeSupport.ButtonSelectedMouseOver);
			checkedPressed = new LinearGradientColorTable(ThemeSupport.ButtonSelectedPressed);
			uncheckedMouseOverBorder = new LinearGradientColorTable(ThemeSupport.TrimShade4);
			uncheckedPressedBorder = new LinearGradientColorTable(ThemeSupport.BaseShade8);
			checkedMouseOverBorder = new LinearGradientColorTable(ThemeSupport.TrimShade3);
			checkedPressedBorder = new LinearGradientColorTable(ThemeSupport.TrimShade3);

			// Default and Checked use a 1-pixel border and Pressed and MouseOver use 2, so
			// hovering or pressing thickens the border.
			ct.ButtonItemColors[0].Default.Background = new LinearGradientColorTable(ThemeSupport.ButtonActive);
			ct.ButtonItemColors[0].Default.OuterBorder = new LinearGradientColorTable(ThemeSupport.TrimShade4);
			ct.ButtonItemColors[0].Default.OuterBorderWidth = 1;
			ct.ButtonItemColors[0].Default.Text = ThemeSupport.CheckButtonText;

			ct.ButtonItemColors[0].Checked.Background = new LinearGradientColorTable(ThemeSupport.ButtonSelected);
			ct.ButtonItemColors[0].Checked.BottomBackgroundHighlight = null;
			ct.ButtonItemColors[0].Checked.InnerBorder = LinearGradientColorTable.Empty;
			ct.ButtonItemColors[0].Checked.OuterBorder = new LinearGradientColorTable(ThemeSupport.TrimShade3);
			ct.ButtonItemColors[0].Checked.OuterBorderWidth = 1;
			ct.ButtonItemColors[0].Checked.Text = ThemeSupport.CheckButtonText;

			ct.ButtonItemColors[0].Pressed.Background = uncheckedPressed;
			ct.ButtonItemColors[0].Pressed.InnerBorder = LinearGradientColorTable.Empty;
			ct.ButtonItemColors[0].Pressed.InnerBorder = LinearGradientColorTable.Empty;
			// SetBackgroundColors later overwrites this border with the pressed border for the
			// current state.
			ct.ButtonItemColors[0].Pressed.OuterBorder = new LinearGradientColorTable(ThemeSupport.BaseShade8);
			ct.ButtonItemColors[0].Pressed.OuterBorderWidth = 2;
			ct.ButtonItemColors[0].Pressed.Text = ct.ButtonItemColors[0].Default.Text; 

			ct.ButtonItemColors[0].MouseOver.Background = uncheckedMouseOver;
			ct.ButtonItemColors[0].MouseOver.OuterBorderWidth = 2;
			ct.ButtonItemColors[0].MouseOver.OuterBorder = new LinearGradientColorTable(ThemeSupport.TrimShade4);
			ct.ButtonItemColors[0].MouseOver.BottomBackgroundHighlight = DevComponents.DotNetBar.Rendering.LinearGradientColorTable.Empty;
			ct.ButtonItemColors[0].MouseOver.Text = ct.ButtonItemColors[0].Default.Text;

			// Matches Pressed and MouseOver to the current Checked value; InitializeRenderer
			// leaves redraw false.
			SetBackgroundColors(Checked, redraw);
		}
	}
}
