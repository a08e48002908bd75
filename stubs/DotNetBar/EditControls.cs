// Stand-in for DevComponents DotNetBar: check box, text box, combo box and list view over their Windows Forms bases.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>Check box that can act as a radio button and map its state to check values.</summary>
    public class CheckBoxX : CheckBox, BaseItemControl
    {
        private object checkValueChecked = "Y", checkValueUnchecked = "N";

        public CheckBoxX() { BackgroundStyle.StyleChanged += (s, e) => Invalidate(); }

        public event EventHandler CheckValueChanged;

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public bool FocusCuesEnabled { get; set; } = true;
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public eCheckBoxStyle CheckBoxStyle { get; set; } = eCheckBoxStyle.CheckBox;
        public Color TextColor { get { return ForeColor; } set { ForeColor = value; } }
        public object CheckValueChecked { get { return checkValueChecked; } set { checkValueChecked = value; } }
        public object CheckValueUnchecked { get { return checkValueUnchecked; } set { checkValueUnchecked = value; } }
        public object CheckValue
        {
            get { return Checked ? checkValueChecked : checkValueUnchecked; }
            set { Checked = Equals(value, checkValueChecked) || (value is bool b && b); }
        }

        protected override void OnClick(EventArgs e)
        {
            if (CheckBoxStyle != eCheckBoxStyle.RadioButton) { base.OnClick(e); return; }
            bool autoCheck = AutoCheck;
            if (autoCheck && !Checked) Checked = true;
            AutoCheck = false;
            base.OnClick(e);
            AutoCheck = autoCheck;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (CheckBoxStyle == eCheckBoxStyle.RadioButton && Checked && Parent != null)
                foreach (Control sibling in Parent.Controls)
                    if (sibling != this && sibling is CheckBoxX other && other.CheckBoxStyle == eCheckBoxStyle.RadioButton)
                        other.Checked = false;
            base.OnCheckedChanged(e);
            CheckValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            BackgroundStyle.Paint(e.Graphics, ClientRectangle);
        }
    }

    /// <summary>Text box with a border style, a watermark shown while empty, and focus highlighting.</summary>
    public class TextBoxX : TextBox
    {
        private readonly WatermarkLabel watermark;
        private bool focusHighlight;
        private Color backBeforeFocus = Color.Empty;

        public TextBoxX()
        {
            Border.StyleChanged += (s, e) => ApplyBorder();
            watermark = new WatermarkLabel(this, () => TextLength == 0, 0);
            watermark.MouseDown += (s, e) => OnMouseDown(e);
            watermark.MouseUp += (s, e) => OnMouseUp(e);
        }

        public ElementStyle Border { get; } = new ElementStyle();
        public string WatermarkText { get { return watermark.Text; } set { watermark.Text = value ?? ""; watermark.Refresh(); } }
        public Color WatermarkColor { get { return watermark.ForeColor; } set { watermark.ForeColor = value; } }
        public bool WatermarkEnabled { get { return watermark.Enabled; } set { watermark.Enabled = value; watermark.Refresh(); } }
        public Image WatermarkImage { get { return watermark.Image; } set { watermark.Image = value; watermark.Refresh(); } }
        public ContentAlignment WatermarkImageAlignment { get { return watermark.ImageAlign; } set { watermark.ImageAlign = value; } }
        public bool FocusHighlightEnabled { get { return focusHighlight; } set { focusHighlight = value; } }
        public Color FocusHighlightColor { get; set; } = Color.FromArgb(255, 255, 213);
        public Color DisabledBackColor { get; set; } = Color.Empty;
        public bool PreventEnterBeep { get; set; }

        private void ApplyBorder()
        {
            bool any = Border.BorderLeft != eStyleBorderType.None || Border.BorderRight != eStyleBorderType.None
                || Border.BorderTop != eStyleBorderType.None || Border.BorderBottom != eStyleBorderType.None;
            BorderStyle = any ? BorderStyle.FixedSingle : BorderStyle.None;
        }

        protected override void OnTextChanged(EventArgs e) { watermark.Refresh(); base.OnTextChanged(e); }

        protected override void OnEnter(EventArgs e)
        {
            if (focusHighlight) { backBeforeFocus = BackColor; BackColor = FocusHighlightColor; }
            base.OnEnter(e);
        }


        protected override void OnLeave(EventArgs e)
        {
            if (focusHighlight && !backBeforeFocus.IsEmpty) BackColor = backBeforeFocus;
            base.OnLeave(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (!DisabledBackColor.IsEmpty)
            {
                if (!Enabled) { backBeforeFocus = BackColor; BackColor = DisabledBackColor; }
                else if (!backBeforeFocus.IsEmpty) BackColor = backBeforeFocus;
            }
            base.OnEnabledChanged(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (PreventEnterBeep && !Multiline && e.KeyChar == '\r') e.Handled = true;
            base.OnKeyPress(e);
        }
    }

    /// <summary>Combo box with a DotNetBar style and a watermark shown while nothing is chosen.</summary>
    public class ComboBoxEx : ComboBox
    {
        private readonly WatermarkLabel watermark;
        public ComboBoxEx() { watermark = new WatermarkLabel(this, () => SelectedIndex < 0 && Text.Length == 0, SystemInformation.VerticalScrollBarWidth + 2); }

        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public bool FocusCuesEnabled { get; set; } = true;
        public string WatermarkText { get { return watermark.Text; } set { watermark.Text = value ?? ""; watermark.Refresh(); } }
        public Color WatermarkColor { get { return watermark.ForeColor; } set { watermark.ForeColor = value; } }
        public bool WatermarkEnabled { get { return watermark.Enabled; } set { watermark.Enabled = value; watermark.Refresh(); } }
        protected override void OnTextChanged(EventArgs e) { watermark.Refresh(); base.OnTextChanged(e); }
        protected override void OnSelectedIndexChanged(EventArgs e) { watermark.Refresh(); base.OnSelectedIndexChanged(e); }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (DrawMode == DrawMode.Normal) { base.OnDrawItem(e); return; }
            e.DrawBackground();
            if (e.Index >= 0)
            {
                Color fore = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor;
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font ?? Font, e.Bounds, fore,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }

    /// <summary>Grey hint text laid over an empty text or combo box; clicking it focuses the box.</summary>
    internal sealed class WatermarkLabel : Label
    {
        private readonly Control host;
        private readonly Func<bool> empty;
        private readonly int rightInset;
        private bool enabled = true;

        public WatermarkLabel(Control host, Func<bool> empty, int rightInset)
        {
            this.host = host; this.empty = empty; this.rightInset = rightInset;
            AutoSize = false; BackColor = Color.Transparent; ForeColor = SystemColors.GrayText; Visible = false;
            Click += (s, e) => host.Focus();
            host.Controls.Add(this);
            host.GotFocus += (s, e) => Refresh();
            host.LostFocus += (s, e) => Refresh();
            host.Resize += (s, e) => Refresh();
            host.FontChanged += (s, e) => Refresh();
        }

        public new bool Enabled { get { return enabled; } set { enabled = value; } }

        public override void Refresh()
        {
            Bounds = new Rectangle(1, 1, Math.Max(0, host.ClientSize.Width - rightInset - 2), Math.Max(0, host.ClientSize.Height - 2));
            Font = host.Font;
            BackColor = host.BackColor;
            TextAlign = ContentAlignment.MiddleLeft;
            Visible = enabled && !host.Focused && empty() && (Text.Length > 0 || Image != null);
            base.Refresh();
        }
    }

    /// <summary>List view with DotNetBar column colours.</summary>
    public class ListViewEx : ListView
    {
        private Font columnHeaderFont;
        public ListViewEx() { SetStyle(ControlStyles.OptimizedDoubleBuffer, true); OwnerDraw = true; }

        public Font ColumnHeaderFont { get { return columnHeaderFont ?? Font; } set { columnHeaderFont = value; Invalidate(); } }
        public ElementStyle Border { get; } = new ElementStyle();

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            var colors = ((Rendering.GlobalManager.Renderer as Rendering.Office2007Renderer)?.ColorTable)?.ListViewEx;
            Color back = colors?.ColumnBackground?.Start ?? Color.Empty;
            using (var b = new SolidBrush(back.IsEmpty ? SystemColors.Control : back)) e.Graphics.FillRectangle(b, e.Bounds);
            TextRenderer.DrawText(e.Graphics, e.Header.Text, ColumnHeaderFont, Rectangle.Inflate(e.Bounds, -3, 0),
                colors?.ColumnForeColor ?? ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e) { e.DrawDefault = true; base.OnDrawItem(e); }
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e) { e.DrawDefault = true; base.OnDrawSubItem(e); }
    }
}
