// Stand-in for DevComponents DotNetBar: dock bars, the context-menu bar, the bar manager and the balloon window.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public delegate void BarStateChangedEventHandler(object sender, BarStateChangedEventArgs e);
    public delegate void CustomPaintEventHandler(object sender, CustomPaintEventArgs e);

    public class BarStateChangedEventArgs : EventArgs
    {
        public BarStateChangedEventArgs(eBarState oldState, eBarState newState) { OldState = oldState; NewState = newState; }
        public eBarState OldState { get; }
        public eBarState NewState { get; }
    }

    public class CustomPaintEventArgs : EventArgs
    {
        public CustomPaintEventArgs(Graphics graphics, Rectangle paintRectangle) { Graphics = graphics; PaintRectangle = paintRectangle; }
        public Graphics Graphics { get; }
        public Rectangle PaintRectangle { get; }
    }

    /// <summary>Draws text with DotNetBar text-format flags.</summary>
    public static class TextDrawing
    {
        public static void DrawString(Graphics g, string text, Font font, Color color, Rectangle bounds, eTextFormat format)
        {
            var flags = TextFormatFlags.NoPrefix;
            if ((format & eTextFormat.HorizontalCenter) != 0) flags |= TextFormatFlags.HorizontalCenter;
            if ((format & eTextFormat.Right) != 0) flags |= TextFormatFlags.Right;
            if ((format & eTextFormat.VerticalCenter) != 0) flags |= TextFormatFlags.VerticalCenter;
            if ((format & eTextFormat.Bottom) != 0) flags |= TextFormatFlags.Bottom;
            if ((format & eTextFormat.WordBreak) != 0) flags |= TextFormatFlags.WordBreak;
            if ((format & eTextFormat.SingleLine) != 0) flags |= TextFormatFlags.SingleLine;
            if ((format & eTextFormat.EndEllipsis) != 0) flags |= TextFormatFlags.EndEllipsis;
            TextRenderer.DrawText(g, text, font, bounds, color, flags);
        }
    }

    /// <summary>Dock bar: hosts its dock-container items' panels, under a caption showing its Icon and Text when it has a caption grab
    /// handle or always displays its dock tab.</summary>
    [ToolboxItem(false)]
    public class Bar : Control, ISupportInitialize
    {
        private const int CaptionHeight = 20;
        private readonly BaseItem root = new BaseItem();
        private eBarState barState = eBarState.Docked;
        private eGrabHandleStyle grabHandleStyle = eGrabHandleStyle.None;

        public Bar()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Items.Changed += (s, e) => PerformLayout();
        }
        public Bar(string text) : this() { Text = text; }

        public event BarStateChangedEventHandler BarStateChanged;

        public SubItemsCollection Items { get { return root.SubItems; } }
        /// <summary>The item holding the bar's items; its display rectangle is the bar's content area.</summary>
        public BaseItem ParentItem { get { return root; } }
        public bool ThemeAware { get; set; }
        public virtual Icon Icon { get; set; }
        public object Owner { get; set; }
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public eLayoutType LayoutType { get; set; } = eLayoutType.Toolbar;
        public eBorderType DockedBorderStyle { get; set; } = eBorderType.None;
        public eGrabHandleStyle GrabHandleStyle { get { return grabHandleStyle; } set { grabHandleStyle = value; PerformLayout(); Invalidate(); } }
        public eDockSide DockSide { get; set; } = eDockSide.None;
        public bool AlwaysDisplayDockTab { get; set; }
        public bool AntiAlias { get; set; } = true;
        public bool AutoCreateCaptionMenu { get; set; } = true;
        public bool AutoHide { get; set; }
        public eTabStripAlignment DockTabAlignment { get; set; } = eTabStripAlignment.Bottom;
        public bool RoundCorners { get; set; } = true;
        public int SelectedDockTab { get; set; }
        public bool IsDockTabSelected { get; set; }

        /// <summary>While auto-hidden, whether the bar is popped out; OnBeforeAutoHideDisplayed may cancel showing it.</summary>
        public bool AutoHideVisible
        {
            get { return Visible; }
            set
            {
                if (!AutoHide) return;   // a bar that is not auto-hidden stays shown
                if (value && !Visible)
                {
                    var e = new CancelEventArgs();
                    OnBeforeAutoHideDisplayed(e);
                    if (e.Cancel) return;
                }
                Visible = value;
            }
        }
        public bool AutoSyncBarCaption { get; set; }
        public bool CanCustomize { get; set; } = true;
        public bool CanDockBottom { get; set; } = true;
        public bool CanDockDocument { get; set; }
        public bool CanDockLeft { get; set; } = true;
        public bool CanDockRight { get; set; } = true;
        public bool CanDockTab { get; set; } = true;
        public bool CanDockTop { get; set; } = true;
        public bool CanHide { get; set; }
        public bool HideFloatingInactive { get; set; } = true;
        public bool Stretch { get; set; }
        public bool WrapItemsDock { get; set; }
        public bool Docked { get { return barState == eBarState.Docked; } }
        public eBarState BarState
        {
            get { return barState; }
            set
            {
                if (barState == value) return;
                var old = barState;
                barState = value;
                OnBarStateChanged(new BarStateChangedEventArgs(old, value));
            }
        }

        protected virtual void OnBarStateChanged(BarStateChangedEventArgs e) { BarStateChanged?.Invoke(this, e); }
        /// <summary>Called before an auto-hidden bar pops out; a subclass may cancel it.</summary>
        protected virtual void OnBeforeAutoHideDisplayed(CancelEventArgs e) { }

        private bool HasCaption { get { return grabHandleStyle == eGrabHandleStyle.Caption || (LayoutType == eLayoutType.DockContainer && AlwaysDisplayDockTab); } }
        private int CaptionSize { get { return Math.Max(CaptionHeight, Font.Height + 4); } }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = ClientRectangle;
                if (HasCaption) { r.Y += CaptionSize; r.Height -= CaptionSize; }
                if (DockedBorderStyle != eBorderType.None) r.Inflate(-1, -1);
                return r;
            }
        }

        /// <summary>Sizes each dock-container panel to the bar's content area.</summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            root.SetDisplayRectangle(DisplayRectangle);
            foreach (BaseItem item in Items)
                if (item is DockContainerItem dock && dock.Control != null && Controls.Contains(dock.Control))
                {
                    dock.Control.Bounds = DisplayRectangle;
                    dock.Control.Visible = dock.Visible;
                }
            base.OnLayout(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (HasCaption)
            {
                var caption = new Rectangle(0, 0, Width, CaptionSize);
                using (var b = new SolidBrush(SystemColors.ActiveCaption)) e.Graphics.FillRectangle(b, caption);
                var title = Rectangle.Inflate(caption, -4, 0);
                if (Icon != null)   // the dock tab's icon, left of its text
                {
                    e.Graphics.DrawIcon(Icon, new Rectangle(title.X, (CaptionSize - 16) / 2, 16, 16));
                    title = Rectangle.FromLTRB(title.X + 20, title.Y, title.Right, title.Bottom);
                }
                TextRenderer.DrawText(e.Graphics, Text, Font, title, SystemColors.ActiveCaptionText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            if (DockedBorderStyle != eBorderType.None)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        protected override void OnTextChanged(EventArgs e) { Invalidate(); base.OnTextChanged(e); }
        protected override void OnFontChanged(EventArgs e) { PerformLayout(); Invalidate(); base.OnFontChanged(e); }
        public virtual void BeginInit() { SuspendLayout(); }
        public virtual void EndInit() { ResumeLayout(true); }
    }

    /// <summary>Holds pop-up menus (its items) and attaches them to controls as their right-click menu.</summary>
    public class ContextMenuBar : Bar
    {
        private readonly Dictionary<Control, ContextMenuStrip> menus = new Dictionary<Control, ContextMenuStrip>();
        private readonly Dictionary<Control, BaseItem> items = new Dictionary<Control, BaseItem>();

        public ContextMenuBar() { Visible = false; Size = Size.Empty; }

        /// <summary>Makes item's sub-items the right-click menu of control (null removes it).</summary>
        public void SetContextMenuEx(Control control, BaseItem item)
        {
            if (control == null) return;
            if (item == null)
            {
                if (menus.TryGetValue(control, out var old)) { control.ContextMenuStrip = null; old.Dispose(); menus.Remove(control); }
                items.Remove(control);
                return;
            }
            items[control] = item;
            if (!menus.TryGetValue(control, out var menu))
            {
                menu = new ContextMenuStrip();
                menu.Opening += (s, e) =>
                {
                    items[control].FillMenu(menu.Items);
                    e.Cancel = menu.Items.Count == 0;
                };
                menus[control] = menu;
                control.Disposed += (s, e) => { menus.Remove(control); items.Remove(control); menu.Dispose(); };
            }
            control.ContextMenuStrip = menu;
        }
    }

    /// <summary>Keeps the bars of a form.</summary>
    public class DotNetBarManager : Component
    {
        public DotNetBarManager() { }
        public DotNetBarManager(IContainer container) { container?.Add(this); }
        public Form ParentForm { get; set; }
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
    }

    /// <summary>Notification window with a caption, a close button and an optional auto-close time-out.</summary>
    public class Balloon : Form
    {
        private const int CaptionHeight = 22;
        private readonly Timer closeTimer = new Timer();
        private int autoCloseTimeOut;
        private string captionText = "";

        public Balloon()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            closeTimer.Tick += (s, e) => { closeTimer.Stop(); if (AutoClose) Close(); else Hide(); };
        }

        public event EventHandler CloseButtonClick;
        public event CustomPaintEventHandler PaintCaptionText;
        public event CustomPaintEventHandler PaintText;

        public bool AutoClose { get; set; } = true;
        public eBallonStyle Style { get; set; } = eBallonStyle.Balloon;
        public eAlertAnimation AlertAnimation { get; set; } = eAlertAnimation.None;
        public Color CaptionColor { get; set; } = SystemColors.ControlText;
        public Color BackColor2 { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = SystemColors.ControlDark;
        public Font CaptionFont { get; set; }
        public string CaptionText { get { return captionText; } set { captionText = value ?? ""; Invalidate(); } }

        /// <summary>Seconds the balloon stays shown; 0 keeps it until closed.</summary>
        public int AutoCloseTimeOut
        {
            get { return autoCloseTimeOut; }
            set { autoCloseTimeOut = Math.Max(0, value); RestartTimer(); }
        }

        private Rectangle CloseButtonBounds { get { return new Rectangle(Width - CaptionHeight, 2, CaptionHeight - 4, CaptionHeight - 4); } }

        private void RestartTimer()
        {
            closeTimer.Stop();
            if (autoCloseTimeOut > 0 && Visible) { closeTimer.Interval = autoCloseTimeOut * 1000; closeTimer.Start(); }
        }

        protected override void OnVisibleChanged(EventArgs e) { RestartTimer(); base.OnVisibleChanged(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var caption = new Rectangle(4, 0, Width - CaptionHeight - 8, CaptionHeight);
            if (PaintCaptionText != null) PaintCaptionText(this, new CustomPaintEventArgs(e.Graphics, caption));
            else TextDrawing.DrawString(e.Graphics, captionText, CaptionFont ?? Font, CaptionColor, caption, eTextFormat.VerticalCenter | eTextFormat.EndEllipsis);
            var body = new Rectangle(4, CaptionHeight, Width - 8, Height - CaptionHeight - 4);
            if (PaintText != null) PaintText(this, new CustomPaintEventArgs(e.Graphics, body));
            else TextDrawing.DrawString(e.Graphics, Text, Font, ForeColor, body, eTextFormat.WordBreak);
            Rectangle x = CloseButtonBounds;
            using (var pen = new Pen(CaptionColor, 2))
            {
                e.Graphics.DrawLine(pen, x.Left + 4, x.Top + 4, x.Right - 4, x.Bottom - 4);
                e.Graphics.DrawLine(pen, x.Right - 4, x.Top + 4, x.Left + 4, x.Bottom - 4);
            }
            if (!BorderColor.IsEmpty) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, BorderColor, ButtonBorderStyle.Solid);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (BackColor2.IsEmpty || Width <= 0 || Height <= 0) { base.OnPaintBackground(e); return; }
            using (var b = new System.Drawing.Drawing2D.LinearGradientBrush(ClientRectangle, BackColor, BackColor2, 90f))
                e.Graphics.FillRectangle(b, ClientRectangle);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (CloseButtonBounds.Contains(e.Location))
            {
                if (CloseButtonClick != null) CloseButtonClick(this, EventArgs.Empty);
                else if (AutoClose) Close(); else Hide();
                return;
            }
            base.OnMouseClick(e);
        }

        protected override void OnTextChanged(EventArgs e) { Invalidate(); base.OnTextChanged(e); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) closeTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
