/*
 * A user control that wraps one DotNetBar LabelX so it acts like a hyperlink. Hovering swaps in
 * the underline font and a hover colour, pressing sets a pressed colour, and releasing over the
 * label raises LinkClicked. The mouseDown flag and the two fonts are shared by the mouse handlers,
 * and the Font setter keeps both fonts in step.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Annotations;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
	public class ClickableLabel : UserControl
	{

		private Font _blueFont;
		private Font _highlightFont;
		private bool mouseDown;
		private IContainer components;

		public ClickableLabel()
		{
			_blueFont = FontHelper.Instance.CreateFont(FontStyle.Underline, 9.6f);
			// Must run after _blueFont is assigned, because createUnderlineFont reads its family
			// and size.
			_highlightFont = createUnderlineFont();
		
			InitializeComponent();
			// Handlers are attached only when the process is not named devenv, so in the designer
			// the label keeps its initial styling.
			if (!runningDesigner)
			{
				initEvents();
			}

			_label.ForeColor = ThemeSupport.FensatixBlue;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("The font of the text in the control")]
		[Category("Appearance")]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(true)]
		public override Font Font
		{
			get { return _blueFont; }
			set
			{
				// The highlight font is rebuilt from the new font's family and size, so hover
				// styling follows the new font.
				_blueFont = value;
				_highlightFont = createUnderlineFont();
				_label.Font = _blueFont;
			}
		}

		[Description("The text of the control")]
		[Category("Data")]
		[Bindable(true)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return _label.Text; }
			set { _label.Text = value; }
		}

		[Description("Horizontal alignment of the text within the control")]
		[Category("Appearance")]
		[Bindable(true)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[UsedImplicitly]
		public StringAlignment TextAlignment
		{
			get { return _label.TextAlignment; }
			set { _label.TextAlignment = value; }
		}

		[Description("Vertical alignment of the text within the control")]
		[Category("Appearance")]
		[Bindable(true)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[UsedImplicitly]
		public StringAlignment TextLineAlignment
		{
			get { return _label.TextLineAlignment; }
			set { _label.TextLineAlignment = value; }
		}


		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set
			{
				// The inner label is set before the control itself.
				_label.AutoSize = value;
				base.AutoSize = value;
			}
		}

		private static bool runningDesigner
		{
			get
			{
				return Process.GetCurrentProcess().ProcessName == "devenv";
			}
		}

		private Font createUnderlineFont()
		{
			return new Font(_blueFont.FontFamily, _blueFont.Size, FontStyle.Underline);
		}
		private void initEvents()
		{
			_label.MouseEnter += labelMouseEnter;
			_label.MouseLeave += labelMouseLeave;
			_label.MouseMove += labelMouseMove;
			_label.MouseDown += labelMouseDown;
			_label.MouseUp += labelMouseUp;
		}

		private void labelMouseMove(object sender, MouseEventArgs e)
		{
			// Moves matter only while the button is held: dragging off the label restores normal
			// styling and dragging back restores pressed styling.
			if (!mouseDown) return;
			if (isMouseOverLabel())
			{
				_label.Font = _highlightFont;
				_label.ForeColor = ThemeSupport.SelectedPressedBlue;
			}
			else
			{
				_label.Font = _blueFont;
				_label.ForeColor = ThemeSupport.FensatixBlue;
			}
		}

		private void labelMouseUp(object sender, MouseEventArgs e)
		{
			// LinkClicked fires only if the cursor is still inside the label when the button is
			// released.
			mouseDown = false;
			_label.ForeColor = ThemeSupport.SelectedMouseOverBlue;
			if (isMouseOverLabel() && LinkClicked != null)
			{
				LinkClicked(this, EventArgs.Empty);
			}
		}

		private bool isMouseOverLabel()
		{
			Rectangle bounds = _label.ClientRectangle;
			// Cursor.Position is in screen coordinates, so it is converted first: with the label
			// at screen (100,50) and the cursor at (110,55), the point is (10,5), inside a 118x17
			// area.
			return bounds.Contains(_label.PointToClient(Cursor.Position));
		}
		private void labelMouseDown(object sender, MouseEventArgs e)
		{
			_label.ForeColor = ThemeSupport.SelectedPressedBlue;
			mouseDown = true;
		}
		private void labelMouseLeave(object sender, EventArgs e)
		{
			_label.Font = _blueFont;
			_label.ForeColor = ThemeSupport.FensatixBlue;
		}

		private void labelMouseEnter(object sender, EventArgs e)
		{
			// The highlight font is the underline font built from _blueFont's family and size.
			_label.Font = _highlightFont;
			_label.ForeColor = ThemeSupport.SelectedMouseOverBlue;
		}

		public event EventHandler LinkClicked;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			_label = new LabelX();
			SuspendLayout();
			// 
			// _label
			// 
			_label.BackgroundStyle.CornerType = eCornerType.Square;
			_label.Cursor = Cursors.Hand;
			_label.Dock = DockStyle.Fill;
			_label.Location = new Point(0, 0);
			_label.Name = "_label";
			_label.Size = new Size(118, 17);
			_label.TabIndex = 0;
			// 
			// ClickableLabel
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_label);
			Name = "ClickableLabel";
			Size = new Size(118, 17);
			ResumeLayout(false);
		}

		/// <summary>
		/// Docked to fill the control, so its client area is the clickable region.
		/// </summary>
		private LabelX _label;
	}
}
