/*
 * Draws one horizontal line across a transparent control, inset by left and right padding. The
 * padding properties move or resize the embedded line, and the alias properties forward to those
 * padding properties or straight to the line's position, thickness and the control's height.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace Fensatix.Interact.UI
{
    public class SettingsSeparator : UserControl
    {
        private IContainer components = null;
        private Line line1;

        int _lineLeftPad = 7;
        int _lineRightPad = 7;

        public SettingsSeparator()
        {
            InitializeComponent();
        }

        [Category("Appearance")]
        [Description("The left-hand padding for the start of the line")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public int LineLeftPad
        {
            get { return _lineLeftPad; }
            set
            {
                if (_lineLeftPad == value)
                    return;
                _lineLeftPad = value;
                line1.Left = _lineLeftPad;
            }
        }

        [Category("Appearance")]
        [Description("The left-hand padding for the start of the line")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public int LineRightPad
        {
            get { return _lineRightPad; }
            set
            {
                if (_lineRightPad == value)
                    return;
                _lineRightPad = value;
                // The line's width is the control's width minus both pads, e.g. 300 - 7 - 7 = 286,
                // which matches the size set in InitializeComponent.
                line1.Width = Width - _lineLeftPad - _lineRightPad;
            }
        }

        // names other screens set
        public int LeftIndent { get { return LineLeftPad; } set { LineLeftPad = value; } }
        public int LeftMargin { get { return LineLeftPad; } set { LineLeftPad = value; } }
        /// <summary>
        /// Reading returns only the left pad; writing sets both pads to the same value.
        /// </summary>
        public int LinePadding { get { return LineLeftPad; } set { LineLeftPad = value; LineRightPad = value; } }
        public int LinePaddingTop { get { return line1.Top; } set { line1.Top = value; } }
        /// <summary>
        /// Bottom padding is the space below the line: initially 13 - (4 + 5) = 4. Setting it
        /// resizes the control rather than moving the line.
        /// </summary>
        public int LinePaddingBottom { get { return Height - line1.Bottom; } set { Height = line1.Bottom + value; } }
        public int LineThickness { get { return line1.Thickness; } set { line1.Thickness = value; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.line1 = new Line();
            this.SuspendLayout();
            this.line1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.line1.EndLineCap = eLineEndType.None;
            this.line1.ForeColor = ThemeSupport.BaseShade2;
            this.line1.Location = new Point(7, 4);
            this.line1.Name = "line1";
            this.line1.Size = new Size(286, 5);
            this.line1.StartLineCap = eLineEndType.None;
            this.line1.TabIndex = 0;
            this.line1.Text = "line1";
            this.line1.Thickness = 1;
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.line1);
            this.Name = "SettingsSeparator";
            this.Size = new Size(300, 13);
            this.ResumeLayout(false);
        }
    }
}
