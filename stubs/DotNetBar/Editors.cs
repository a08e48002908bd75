// Stand-in for DevComponents DotNetBar: the IPv4 address input (DevComponents.Editors) and its visual parts.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.Editors
{
    /// <summary>A part of an input control.</summary>
    public class VisualItem
    {
        public bool Visible { get; set; } = true;
        public string Name { get; set; } = "";
    }

    /// <summary>A button shown in an input control.</summary>
    public class VisualButton : VisualItem
    {
        public Image Image { get; set; }
        public string Text { get; set; } = "";
        public event EventHandler Click;
        internal Rectangle Bounds;
        internal void PerformClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>Settings of an input control button; sorts by display position.</summary>
    public class InputButtonSettings : IComparable
    {
        internal InputButtonSettings(int position) { DisplayPosition = position; }
        public int DisplayPosition { get; set; }
        public bool Visible { get; set; }
        public Image Image { get; set; }
        public string Text { get; set; } = "";
        public eShortcut Shortcut { get; set; } = eShortcut.None;
        public int CompareTo(object obj) { return DisplayPosition.CompareTo(((InputButtonSettings)obj).DisplayPosition); }
    }

    /// <summary>The four octets of an IPv4 address, kept as the text of the input's editor.</summary>
    public class IpAddressGroup : VisualItem
    {
        internal TextBox Editor;
        /// <summary>Typing the third digit of an octet moves on to the next octet.</summary>
        public bool AutoAdvance { get; set; }

        /// <summary>The address, "" or null when not a complete address; setting a malformed address throws ArgumentException.</summary>
        public string Value
        {
            get { return Parse(Editor?.Text); }
            set
            {
                string text = (value ?? "").Trim();
                if (text.Length > 0 && Parse(text) == null) throw new ArgumentException("Not an IPv4 address: " + value);
                if (Editor != null) Editor.Text = text.Length == 0 ? "" : Parse(text);
            }
        }

        internal static string Parse(string text)
        {
            text = (text ?? "").Trim();
            if (text.Length == 0) return null;
            string[] parts = text.Split('.');
            if (parts.Length != 4) return null;
            foreach (string p in parts)
                if (p.Length == 0 || p.Length > 3 || !int.TryParse(p, out int n) || n < 0 || n > 255) return null;
            return IPAddress.Parse(text).ToString();
        }
    }

    /// <summary>Edits an IPv4 address: digits and dots only, optional auto-advance, Value validated.</summary>
    public class IpAddressInput : Control, ISupportInitialize
    {
        private readonly TextBox editor = new TextBox { BorderStyle = BorderStyle.None };
        private readonly IpAddressGroup root;
        private SortedList buttons;
        private Color disabledBackColor = Color.Empty, disabledForeColor = Color.Empty;

        public IpAddressInput()
        {
            ButtonFreeText = new InputButtonSettings(0);
            root = (IpAddressGroup)CreateRootVisual();
            root.Editor = editor;
            editor.KeyPress += OnEditorKeyPress;
            editor.TextChanged += (s, e) => { OnTextChanged(EventArgs.Empty); ValueChanged?.Invoke(this, EventArgs.Empty); };
            editor.KeyDown += (s, e) =>
            {
                if (e.Control && e.KeyCode == Keys.V) { Paste(); e.SuppressKeyPress = true; }
                OnKeyDown(e);
            };
            editor.Enter += (s, e) => OnEnter(e);
            editor.Validating += (s, e) => OnValidating(e);
            BackgroundStyle.StyleChanged += (s, e) => Invalidate();
            Controls.Add(editor);
            SetStyle(ControlStyles.Selectable, false);   // Tab and Shift+Tab stop in the editor only
            BackColor = SystemColors.Window;
            Size = new Size(120, 20);
        }

        public event EventHandler ValueChanged;

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public InputButtonSettings ButtonFreeText { get; }
        public InputColors Colors { get; } = new InputColors();
        public bool AllowEmptyState { get; set; } = true;
        public bool AutoOverwrite { get; set; } = true;
        public Color DisabledBackColor { get { return disabledBackColor; } set { disabledBackColor = value; ApplyColors(); } }
        public Color DisabledForeColor { get { return disabledForeColor; } set { disabledForeColor = value; ApplyColors(); } }

        public string Value
        {
            get { string v = root.Value; return v ?? (AllowEmptyState || editor.TextLength > 0 ? null : ""); }
            set { root.Value = value; }
        }

        public override string Text { get { return editor.Text; } set { editor.Text = value ?? ""; } }

        /// <summary>Builds the root part of the input: the address group.</summary>
        protected virtual VisualItem CreateRootVisual() { return new IpAddressGroup(); }

        /// <summary>The input's buttons by their settings, in display order.</summary>
        protected virtual SortedList CreateSortedButtonList()
        {
            var list = new SortedList();
            var freeText = new VisualButton { Visible = ButtonFreeText.Visible, Image = ButtonFreeText.Image, Text = ButtonFreeText.Text };
            // In this stub, clicking the free-text button only focuses the editor and selects its
            // text; DotNetBar switches the input into free-text entry mode.
            freeText.Click += (s, e) => { editor.Focus(); editor.SelectAll(); };
            list.Add(ButtonFreeText, freeText);
            return list;
        }

        /// <summary>Replaces the address with the clipboard text; a malformed address throws ArgumentException.</summary>
        public virtual void Paste()
        {
            Value = Clipboard.GetText();
        }

        private void OnEditorKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar)) return;
            string text = editor.Text;
            int dots = text.Split('.').Length - 1;
            if (e.KeyChar == '.' ) { e.Handled = dots >= 3 || text.EndsWith(".") || text.Length == 0; return; }
            if (!char.IsDigit(e.KeyChar)) { e.Handled = true; return; }
            if (editor.SelectionStart != text.Length || editor.SelectionLength > 0) return;
            string octet = text.Substring(text.LastIndexOf('.') + 1);
            if (octet.Length >= 3 || int.Parse(octet + e.KeyChar) > 255)
            {
                e.Handled = true;
                if (AutoAdvance() && dots < 3) editor.AppendText("." + e.KeyChar);
                return;
            }
            if (octet.Length == 2 && dots < 3 && AutoAdvance())
            {
                e.Handled = true;
                editor.AppendText(e.KeyChar + ".");
            }
        }

        private bool AutoAdvance() { return root.AutoAdvance; }

        private void ApplyColors()
        {
            editor.BackColor = !Enabled && !disabledBackColor.IsEmpty ? disabledBackColor : BackgroundStyle.BackColor.IsEmpty ? BackColor : BackgroundStyle.BackColor;
            editor.ForeColor = !Enabled && !disabledForeColor.IsEmpty ? disabledForeColor : ForeColor;
            editor.Font = Font;
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            ApplyColors();
            if (buttons == null) buttons = CreateSortedButtonList();
            int right = Width - 3;
            foreach (VisualButton b in buttons.Values)
                if (b.Visible) { b.Bounds = new Rectangle(right - 16, (Height - 16) / 2, 16, 16); right -= 18; }
            int h = editor.PreferredHeight;
            editor.Bounds = new Rectangle(3, Math.Max(0, (Height - h) / 2), Math.Max(1, right - 3), h);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (buttons != null)
                foreach (VisualButton b in buttons.Values)
                    if (b.Visible && b.Bounds.Contains(e.Location)) b.PerformClick();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var b = new SolidBrush(editor.BackColor)) e.Graphics.FillRectangle(b, ClientRectangle);
            BackgroundStyle.Paint(e.Graphics, ClientRectangle);
            if (!BackgroundStyle.BorderColor.IsEmpty)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, BackgroundStyle.BorderColor, ButtonBorderStyle.Solid);
            if (buttons != null)
                foreach (VisualButton b in buttons.Values)
                    if (b.Visible && b.Image != null) e.Graphics.DrawImage(b.Image, b.Bounds);
            base.OnPaint(e);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); editor.Focus(); if (AutoOverwrite) editor.SelectAll(); }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); editor.Enabled = Enabled; ApplyColors(); }
        protected override void OnForeColorChanged(EventArgs e) { base.OnForeColorChanged(e); ApplyColors(); }
        protected override void OnBackColorChanged(EventArgs e) { base.OnBackColorChanged(e); ApplyColors(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); ApplyColors(); PerformLayout(); }

        public void BeginInit() { SuspendLayout(); }
        public void EndInit() { buttons = null; ResumeLayout(true); }
    }

    /// <summary>Selection colours of an input control.</summary>
    public class InputColors
    {
        public Color Highlight { get; set; } = SystemColors.Highlight;
        public Color HighlightText { get; set; } = SystemColors.HighlightText;
    }
}
