// Stand-in for DevComponents DotNetBar: tab control with a drawn tab strip and one panel per tab.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    public class SuperTabStripSelectedTabChangedEventArgs : EventArgs
    {
        public SuperTabStripSelectedTabChangedEventArgs(BaseItem oldValue, BaseItem newValue) { OldValue = oldValue; NewValue = newValue; }
        public BaseItem OldValue { get; }
        public BaseItem NewValue { get; }
    }

    /// <summary>One tab; its attached control is the panel shown while it is selected.</summary>
    public class SuperTabItem : BaseItem
    {
        public Control AttachedControl { get; set; }
        public SuperTabItemColorTable TabColor { get; set; }
        public Font TabFont { get; set; }
        public Font SelectedTabFont { get; set; }
        public Image Image { get; set; }
        internal Rectangle Bounds { get; set; }
    }

    public class SuperTabControlPanel : Panel
    {
        public SuperTabItem TabItem { get; set; }
    }

    /// <summary>The close and menu boxes of a tab strip.</summary>
    public class SuperTabControlBox : BaseItem
    {
        public BaseItem CloseBox { get; } = new BaseItem();
        public BaseItem MenuBox { get; } = new BaseItem();
    }

    public class SuperTabControl : Control, ISupportInitialize
    {
        private readonly BaseItem root = new BaseItem();
        private SuperTabItem selected, hot;
        private eTabStripAlignment alignment = eTabStripAlignment.Top;
        private int initIndex = -1;

        public SuperTabControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
            ControlBox.Visible = false;
            Tabs.Changed += (s, e) => { PerformLayout(); Invalidate(); };
        }

        public event EventHandler<SuperTabStripSelectedTabChangedEventArgs> SelectedTabChanged;

        public SubItemsCollection Tabs { get { return root.SubItems; } }
        public SuperTabControlBox ControlBox { get; } = new SuperTabControlBox();
        public Font TabFont { get; set; }
        public Font SelectedTabFont { get; set; }
        public int TabHorizontalSpacing { get; set; } = 5;
        public int TabVerticalSpacing { get; set; } = 4;
        public bool ReorderTabsEnabled { get; set; } = true;
        public SuperTabColorTable TabStripColor { get; set; } = new SuperTabColorTable();
        public eSuperTabStyle TabStyle { get; set; } = eSuperTabStyle.Office2007;
        public eTabStripAlignment TabAlignment { get { return alignment; } set { alignment = value; PerformLayout(); Invalidate(); } }

        public SuperTabItem SelectedTab
        {
            get { EnsureSelection(); return selected; }
            set
            {
                if (value == selected || (value != null && !Tabs.Contains(value))) return;
                var old = selected;
                selected = value;
                PerformLayout();
                Invalidate();
                SelectedTabChanged?.Invoke(this, new SuperTabStripSelectedTabChangedEventArgs(old, value));
            }
        }

        public int SelectedTabIndex
        {
            get { EnsureSelection(); return selected == null ? initIndex : Tabs.IndexOf(selected); }
            set { if (value >= 0 && value < Tabs.Count) SelectedTab = (SuperTabItem)Tabs[value]; else initIndex = value; }
        }

        private bool Vertical { get { return alignment == eTabStripAlignment.Left || alignment == eTabStripAlignment.Right; } }

        /// <summary>Measures the tabs and returns the strip rectangle.</summary>
        private Rectangle LayoutStrip()
        {
            int pos = 0, thickness = 0;
            foreach (BaseItem item in Tabs)
            {
                var tab = (SuperTabItem)item;
                Size s = TextRenderer.MeasureText(tab.Text, FontOf(tab, true));
                s = new Size(s.Width + 2 * TabHorizontalSpacing, s.Height + 2 * TabVerticalSpacing);
                thickness = Math.Max(thickness, Vertical ? s.Width : s.Height);
                tab.Bounds = Vertical ? new Rectangle(0, pos, 0, s.Height) : new Rectangle(pos, 0, s.Width, 0);
                pos += tab.Visible ? (Vertical ? s.Height : s.Width) : 0;
            }
            Rectangle strip;
            switch (alignment)
            {
                case eTabStripAlignment.Left: strip = new Rectangle(0, 0, thickness, Height); break;
                case eTabStripAlignment.Right: strip = new Rectangle(Width - thickness, 0, thickness, Height); break;
                case eTabStripAlignment.Bottom: strip = new Rectangle(0, Height - thickness, Width, thickness); break;
                default: strip = new Rectangle(0, 0, Width, thickness); break;
            }
            foreach (BaseItem item in Tabs)
            {
                var tab = (SuperTabItem)item;
                tab.Bounds = Vertical ? new Rectangle(strip.X, tab.Bounds.Y, thickness, tab.Bounds.Height)
                    : new Rectangle(tab.Bounds.X, strip.Y, tab.Bounds.Width, thickness);
            }
            return strip;
        }

        private Font FontOf(SuperTabItem tab, bool isSelected)
        {
            return (isSelected ? tab.SelectedTabFont ?? SelectedTabFont : null) ?? tab.TabFont ?? TabFont ?? Font;
        }

        /// <summary>Selects the tab the designer asked for (or the first) once tabs exist.</summary>
        private void EnsureSelection()
        {
            if (selected == null && Tabs.Count > 0)
                selected = (SuperTabItem)Tabs[initIndex >= 0 && initIndex < Tabs.Count ? initIndex : 0];
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            EnsureSelection();
            Rectangle strip = LayoutStrip();
            Rectangle content = ClientRectangle;
            switch (alignment)
            {
                case eTabStripAlignment.Left: content.X += strip.Width; content.Width -= strip.Width; break;
                case eTabStripAlignment.Right: content.Width -= strip.Width; break;
                case eTabStripAlignment.Bottom: content.Height -= strip.Height; break;
                default: content.Y += strip.Height; content.Height -= strip.Height; break;
            }
            foreach (BaseItem item in Tabs)
            {
                var c = ((SuperTabItem)item).AttachedControl;
                if (c == null) continue;
                c.Dock = DockStyle.None;
                c.Bounds = content;
                c.Visible = item == selected;
            }
            base.OnLayout(e);
        }

        protected override void OnControlAdded(ControlEventArgs e) { base.OnControlAdded(e); PerformLayout(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle strip = LayoutStrip();
            Color stripBack = TabStripColor?.Background?.First ?? Color.Empty;
            using (var b = new SolidBrush(stripBack.IsEmpty ? BackColor : stripBack)) g.FillRectangle(b, strip);
            foreach (BaseItem item in Tabs)
            {
                var tab = (SuperTabItem)item;
                if (!tab.Visible) continue;
                bool isSel = tab == selected;
                var states = tab.TabColor?.Default;
                SuperTabItemStateColorTable colors = states == null ? null
                    : isSel ? (tab == hot ? states.SelectedMouseOver : states.Selected) : tab == hot ? states.MouseOver : states.Normal;
                Color back = colors?.Background?.First ?? Color.Empty;
                if (back.IsEmpty) back = isSel ? SystemColors.Window : (stripBack.IsEmpty ? BackColor : stripBack);
                using (var b = new SolidBrush(back)) g.FillRectangle(b, tab.Bounds);
                Color border = colors != null && !colors.OuterBorder.IsEmpty ? colors.OuterBorder : TabStripColor?.OuterBorder ?? Color.Empty;
                if (!border.IsEmpty) using (var p = new Pen(border)) g.DrawRectangle(p, tab.Bounds.X, tab.Bounds.Y, tab.Bounds.Width - 1, tab.Bounds.Height - 1);
                Color marker = colors != null && !colors.SelectionMarker.IsEmpty ? colors.SelectionMarker : TabStripColor?.SelectionMarker ?? Color.Empty;
                if (isSel && !marker.IsEmpty)
                    using (var b = new SolidBrush(marker))
                        g.FillRectangle(b, Vertical ? new Rectangle(tab.Bounds.Right - 3, tab.Bounds.Y, 3, tab.Bounds.Height) : new Rectangle(tab.Bounds.X, tab.Bounds.Bottom - 3, tab.Bounds.Width, 3));
                Color text = colors != null && !colors.Text.IsEmpty ? colors.Text : ForeColor;
                TextRenderer.DrawText(g, tab.Text, FontOf(tab, isSel), tab.Bounds, text,
                    TextFormatFlags.VerticalCenter | (Vertical ? TextFormatFlags.Left : TextFormatFlags.HorizontalCenter) | TextFormatFlags.NoPrefix
                    | TextFormatFlags.EndEllipsis);
            }
        }

        private SuperTabItem TabAt(Point p)
        {
            foreach (BaseItem item in Tabs)
                if (item.Visible && ((SuperTabItem)item).Bounds.Contains(p)) return (SuperTabItem)item;
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var tab = TabAt(e.Location);
            if (tab != null && e.Button == MouseButtons.Left) { SelectedTab = tab; tab.RaiseClick(); }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var tab = TabAt(e.Location);
            if (tab != hot) { hot = tab; Invalidate(); }
        }

        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); hot = null; Invalidate(); }

        public void BeginInit() { SuspendLayout(); }
        public void EndInit() { ResumeLayout(true); }
    }
}
