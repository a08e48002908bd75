// Stand-in for DevComponents DotNetBar: items (buttons, check boxes, dock containers) shown as menu entries.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public delegate void CheckBoxChangeEventHandler(object sender, CheckBoxChangeEventArgs e);

    public class CheckBoxChangeEventArgs : EventArgs
    {
        public CheckBoxChangeEventArgs(bool newChecked) { NewChecked = newChecked; }
        public bool NewChecked { get; }
    }

    /// <summary>Base of every item: a name, a text, sub-items and a Click event.</summary>
    [ToolboxItem(false)]
    public class BaseItem : Component
    {
        protected string m_Name = "";
        protected string m_Text = "";
        protected Rectangle m_Rect = Rectangle.Empty;
        private bool visible = true, enabled = true;

        public BaseItem() { SubItems = new SubItemsCollection(this); }
        public BaseItem(string name) : this() { m_Name = name ?? ""; }
        public BaseItem(string name, string text) : this(name) { m_Text = text ?? ""; }

        public event EventHandler Click;

        public string Name { get { return m_Name; } set { m_Name = value ?? ""; } }
        public virtual string Text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public object Tag { get; set; }
        public virtual bool Visible { get { return visible; } set { visible = value; } }
        public virtual bool Enabled { get { return enabled; } set { enabled = value; } }
        public bool GlobalItem { get; set; }
        public string Tooltip { get; set; } = "";
        public BaseItem Parent { get; internal set; }
        public SubItemsCollection SubItems { get; }
        public Rectangle DisplayRectangle { get { return m_Rect; } }
        internal void SetDisplayRectangle(Rectangle bounds) { m_Rect = bounds; }

        /// <summary>Runs the item's action as if the user clicked it.</summary>
        public virtual void RaiseClick() { OnClick(); }
        protected virtual void OnClick() { Click?.Invoke(this, EventArgs.Empty); }

        /// <summary>Measures the item; the menu entry the item becomes sets the size.</summary>
        public virtual void RecalcSize()
        {
            // The size here comes from the system menu font alone; DotNetBar measures an item with
            // its own font and style.
            Size s = TextRenderer.MeasureText(Text ?? "", SystemFonts.MenuFont);
            m_Rect = new Rectangle(m_Rect.Location, new Size(s.Width + 24, Math.Max(s.Height + 6, 22)));
        }

        public virtual BaseItem Copy()
        {
            var copy = (BaseItem)Activator.CreateInstance(GetType());
            CopyToItem(copy);
            return copy;
        }

        protected virtual void CopyToItem(BaseItem copy)
        {
            copy.Name = Name; copy.Text = Text; copy.Tag = Tag; copy.Visible = Visible; copy.Enabled = Enabled;
            copy.GlobalItem = GlobalItem; copy.Tooltip = Tooltip;
            foreach (BaseItem sub in SubItems) copy.SubItems.Add(sub.Copy());
            copy.Click = Click;
        }

        /// <summary>The menu entry that shows this item; clicking it raises Click.</summary>
        internal virtual ToolStripItem CreateMenuItem()
        {
            var entry = new ToolStripMenuItem(Text) { Name = Name, Enabled = Enabled, ToolTipText = Tooltip };
            entry.Click += (s, e) => RaiseClick();
            AddSubItems(entry);
            return entry;
        }

        internal void AddSubItems(ToolStripDropDownItem entry)
        {
            foreach (BaseItem sub in SubItems)
            {
                ToolStripItem child = sub.CreateMenuItem();
                child.Available = sub.Visible;
                entry.DropDownItems.Add(child);
            }
        }

        /// <summary>Fills a menu with the visible sub-items of this item.</summary>
        internal void FillMenu(ToolStripItemCollection menu)
        {
            menu.Clear();
            foreach (BaseItem sub in SubItems)
            {
                if (!sub.Visible) continue;
                menu.Add(sub.CreateMenuItem());
            }
        }

        public override string ToString() { return string.IsNullOrEmpty(Text) ? Name : Text; }
    }

    /// <summary>Sub-items of an item or bar.</summary>
    public class SubItemsCollection : CollectionBase
    {
        private readonly BaseItem owner;
        public SubItemsCollection(BaseItem owner) { this.owner = owner; }

        public BaseItem this[int index] { get { return (BaseItem)List[index]; } }
        public BaseItem this[string name]
        {
            get { foreach (BaseItem item in List) if (item.Name == name) return item; return null; }
        }
        public int Add(BaseItem item) { return List.Add(item); }
        public void AddRange(BaseItem[] items) { foreach (var item in items) Add(item); }
        public void Insert(int index, BaseItem item) { List.Insert(index, item); }
        public void Remove(BaseItem item) { List.Remove(item); }
        public bool Contains(BaseItem item) { return List.Contains(item); }
        public bool Contains(string name) { return this[name] != null; }
        public int IndexOf(BaseItem item) { return List.IndexOf(item); }

        /// <summary>Raised after items are added or removed, so a containing control can lay out again.</summary>
        internal event EventHandler Changed;

        protected override void OnInsertComplete(int index, object value) { ((BaseItem)value).Parent = owner; Changed?.Invoke(this, EventArgs.Empty); }
        protected override void OnRemoveComplete(int index, object value) { ((BaseItem)value).Parent = null; Changed?.Invoke(this, EventArgs.Empty); }
        protected override void OnClearComplete() { Changed?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>A button or menu entry; its sub-items make a sub-menu.</summary>
    public class ButtonItem : BaseItem
    {
        public ButtonItem() { }
        public ButtonItem(string name) : base(name) { }
        public ButtonItem(string name, string text) : base(name, text) { }

        public Image Image { get; set; }
        public bool Checked { get; set; }
        public ePopupType PopupType { get; set; } = ePopupType.Menu;
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public eButtonColor ColorTable { get; set; } = eButtonColor.Flat;

        internal override ToolStripItem CreateMenuItem()
        {
            var entry = (ToolStripMenuItem)base.CreateMenuItem();
            entry.Image = Image;
            entry.Checked = Checked;
            return entry;
        }

        protected override void CopyToItem(BaseItem copy)
        {
            base.CopyToItem(copy);
            if (copy is ButtonItem b) { b.Image = Image; b.Checked = Checked; b.PopupType = PopupType; b.Style = Style; b.ColorTable = ColorTable; }
        }
    }

    /// <summary>A check box (or radio button) item; clicking toggles Checked.</summary>
    public class CheckBoxItem : BaseItem
    {
        protected int m_CheckTextSpacing = 6;
        private CheckState checkState = CheckState.Unchecked;

        public CheckBoxItem() { }
        public CheckBoxItem(string name) : base(name) { }
        public CheckBoxItem(string name, string text) : base(name, text) { }

        public event CheckBoxChangeEventHandler CheckedChanged;

        public eCheckBoxStyle CheckBoxStyle { get; set; } = eCheckBoxStyle.CheckBox;
        public bool Checked { get { return checkState != CheckState.Unchecked; } set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; } }
        public CheckState CheckState
        {
            get { return checkState; }
            set
            {
                if (checkState == value) return;
                var args = new CheckBoxChangeEventArgs(value != CheckState.Unchecked);
                checkState = value;
                if (CheckBoxStyle == eCheckBoxStyle.RadioButton && value == CheckState.Checked && Parent != null)
                    foreach (BaseItem sibling in Parent.SubItems)
                        if (sibling != this && sibling is CheckBoxItem other && other.CheckBoxStyle == eCheckBoxStyle.RadioButton)
                            other.Checked = false;
                CheckedChanged?.Invoke(this, args);
            }
        }

        protected override void OnClick()
        {
            if (CheckBoxStyle == eCheckBoxStyle.RadioButton) Checked = true;
            else Checked = !Checked;
            base.OnClick();
        }

        public override void RecalcSize()
        {
            base.RecalcSize();
            m_Rect.Width += 13 + m_CheckTextSpacing;
        }

        internal override ToolStripItem CreateMenuItem()
        {
            var entry = (ToolStripMenuItem)base.CreateMenuItem();
            entry.Checked = Checked;
            entry.Padding = new Padding(m_CheckTextSpacing, 0, m_CheckTextSpacing, 0);
            return entry;
        }

        protected override void CopyToItem(BaseItem copy)
        {
            base.CopyToItem(copy);
            if (copy is CheckBoxItem c) { c.CheckBoxStyle = CheckBoxStyle; c.checkState = checkState; c.CheckedChanged = CheckedChanged; }
        }
    }

    /// <summary>Item of a dock bar that holds one control (its panel).</summary>
    public class DockContainerItem : BaseItem
    {
        private Control control;
        public DockContainerItem() { }
        public DockContainerItem(string name) : base(name) { }
        public DockContainerItem(string name, string text) : base(name, text) { }

        public Control Control { get { return control; } set { control = value; if (control != null) control.Text = Text; } }
        private Icon icon;
        /// <summary>The dock tab's icon; a new one is drawn at once on the bar that holds the item's panel.</summary>
        public Icon Icon { get { return icon; } set { icon = value; control?.Parent?.Invalidate(); } }
        public Size DefaultFloatingSize { get; set; } = new Size(256, 196);
        public Size MinimumSize { get; set; } = new Size(32, 32);
        public bool Stretch { get; set; }
        public override bool Visible { get { return base.Visible; } set { base.Visible = value; if (control != null) control.Visible = value; } }
    }
}
