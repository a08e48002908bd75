/*
 * Three WinForms controls for the calls views. ActiveCallsManager wraps an ActiveCallsEntry in a
 * scroll panel, keeps its calls list, and passes call updates and row-count changes through. When
 * the list resizes, the manager resizes the scroll content to match. ThPtyDescription is an
 * expandable section that shows word-wrapped silver text on black and sets its full height to fit
 * that text. FensatixList is a list view that sorts through a DateTimeColumnSorter, keeps its
 * first two columns at least 80 pixels wide and stretches its last column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Fensatix.Interact.Data;
using Fensatix.Interact.Properties;
using DevComponents.DotNetBar.Controls;
using Fensatix.Interact.Services;
using OutlookAccess;

namespace Fensatix.Interact.UI
{
    public class ActiveCallsManager : ScrollPanel
    {
        const int RowPadding = 15;
        const int LabelBbreakPadding = 20;

        /// <summary>
        /// Static, so every ActiveCallsManager shares one value.
        /// </summary>
        static bool _privateCall;

        static internal bool PrivateCall
        {
            get { return _privateCall; }
            set { _privateCall = value; }
        }

        ActiveCallsList List { get; set; }

        System.ComponentModel.IContainer components  = null;

        readonly TimeSpan TransferCompleteStateDelay = new TimeSpan(0, 0, 5);
        public ActiveCallsManager()
        {
            this.InitializeComponent();
            var entry = new ActiveCallsEntry();
            // The cast throws if the entry's CallsList is not an ActiveCallsList.
            List = (ActiveCallsList)entry.CallsList;
            // Uses the 15-pixel row padding as the scroll step.
            ScrollStep = RowPadding;
            SetContent(entry);
            List.SizeChanged += ActiveCalls_SizeChanged;
            // Raises the event again with the manager as sender, so subscribers never see the
            // inner list.
            List.EntryCountChanged += (p, rows) => EntryCountChanged?.Invoke(this, rows);
        }

        public event EventHandler<int> EntryCountChanged;

        /// <summary>Whether the calls window is the one the bar shows.</summary>
        public static bool IsCallsWindowActive { get; set; }

        readonly object _myLock = new object();

        internal void RefreshCalls()
        {
            // RefreshCalls is the only method that takes this lock, so only concurrent resets are
            // serialized.
            lock (_myLock)
            {
                List.ResetCalls();
            }            
        }

        internal void SetScrollable(bool scrollable)
        {
            List.Scrollable = scrollable;
        }

        public void CallUpdate(object sender, CallEventArgs e)
        {
            if (List == null)
            { return; }

            List.CallUpdate(e);
        }

        private void ActiveCalls_SizeChanged(object sender, EventArgs e)
        {
            this.InvokeAction(ResizeScrollableContent);
        }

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
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ActiveCallsManager";
            this.Size = new System.Drawing.Size(300, 400);
            this.ResumeLayout(false);
        }

        private void ResizeScrollableContent()
        {
            // The content takes the list's preferred size before the scroll state updates. The
            // last column is stretched only when the panel actually scrolls.
            content.Size = List.PreferredSize;
            this.UpdatePanelScroll();
            if (IsScrollable)
                List.ResizeLastColumn();
        }
    }
    public class ThPtyDescription : ExpandableSettingsSection
    {
        bool _constructedSection;
        System.ComponentModel.IContainer components = null;
        Label label1;
        public ThPtyDescription()
        {
            this.InitializeComponent();
        }

        protected override string SectionId => "THPTY";

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // OnLoad can run more than once, and this flag stops the SizeChanged handler from
            // being attached a second time.
            if (_constructedSection) 
                return;

            _constructedSection = true;
            SetupLizScreenText();
            SetupResize();
        }

        void SetupLizScreenText()
        {
            label1.Text = LizardCmdPanel.WaitingTextExtended;
            label1.Font = FontHelper.Instance.CreateFont(FontStyle.Regular, 16.074524F);
            label1.ForeColor = System.Drawing.Color.Silver;
            this.BackColor = Color.Black;
            ResizeLiz();
        }

        private void SetupResize()
        {
            // ResizeLiz sets the label's Height, which raises SizeChanged again. That second pass
            // measures the same height, so the size doesn't change and the handler doesn't fire a
            // third time.
            label1.SizeChanged += (sender, e) => ResizeLiz();
        }

        void ResizeLiz()
        {
            label1.Height = InitialLabelHeight();
            // Adds a 20-pixel bottom margin below the label. With panelContent.Top 30, label1.Top
            // 0 and a height of 100, FullHeight becomes 150.
            FullHeight = panelContent.Top + label1.Top + label1.Height + 20;
        }

        /// <summary>
        /// Holds the label's width fixed and allows unlimited height, so the measured height is
        /// that of the text wrapped at word breaks.
        /// </summary>
        int InitialLabelHeight() => TextRenderer.
                                    MeasureText(label1.Text, label1.Font,
                                    new Size(label1.Width, int.MaxValue), 
                                    TextFormatFlags.WordBreak).Height;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThPtyDescription));
            label1 = new Label();
            panelContent.SuspendLayout();
            this.SuspendLayout();
            panelContent.Controls.Add(label1);
            label1.Anchor = AnchorStyles.Top;
            label1.ForeColor = Color.Silver;
            label1.Location = new Point(0, 0);
            label1.Name = "label1";
            label1.Size = new Size(275, 0);
            label1.TabIndex = 0;
            label1.Text = resources.GetString("label1.Text");
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(82, 82, 82);
            this.Name = "ThPtyDescription";
            this.SectionTitle = "";
            panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
    public class FensatixList : DevComponents.DotNetBar.Controls.ListViewEx
    {
        protected const int MinimumColumnWidth = 80;

        private DateTimeColumnSorter _columnSorter;

        protected DateTimeColumnSorter columnSorter { get => _columnSorter; set => _columnSorter = value;  }

        public FensatixList()
        {
            InitializeComponent();

            SetupColumns();

            SetupEvents();
        }

        internal void ResizeLastColumn(object sender, EventArgs e)
        {
            ResizeLastColumn();
        }

        internal virtual void ResizeLastColumn()
        {
            if (Columns.Count > 1)
            {
                // A width of -2 makes the WinForms ListView size the last column to fill the
                // remaining width. With fewer than two columns, nothing changes.
                Columns[Columns.Count - 1].Width = -2;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            ResizeLastColumn();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.BackColor = Color.FromArgb(82, 82, 82);
            this.ForeColor = Color.FromArgb(210, 210, 210);
            this.FullRowSelect = true;
            this.DoubleBuffered = false;

            this.ResumeLayout(false);
        }

        private void SetupColumns()
        {
            this.ColumnHeaderFont = FontHelper.Instance.CreateFont(FontStyle.Regular, 9);

            columnSorter = new DateTimeColumnSorter();
            // Sorting starts on column 1, descending.
            columnSorter.SortColumn = 1;
            columnSorter.SortOrder = SortOrder.Descending;
            this.ListViewItemSorter = columnSorter;
        }
        private void SetupEvents()
        {
            this.ColumnClick += new ColumnClickEventHandler(this.ColumnClicked);
            this.ColumnWidthChanging += new ColumnWidthChangingEventHandler(this.columnWidthChanging);
            this.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.columnWidthChanged);
        }

        protected virtual void columnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            var index = e.ColumnIndex;
            // Only columns 0 and 1 have a minimum width. Other columns can be dragged to any
            // width.
            if (index < 0 ||
                index > 1)
            { return; }

            // Cancels a drag that would make the column narrower than 80 pixels.
            if (e.NewWidth < MinimumColumnWidth)
            {
                e.Cancel = true;
            }
        }

        protected virtual void columnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            if (e.ColumnIndex == 0 || e.ColumnIndex == 1)
            {
                // Clamps widths set in code, so 50 becomes 80. Setting 80 raises this event again,
                // but the check then fails and the recursion stops.
                if (this.Columns[e.ColumnIndex].Width < (MinimumColumnWidth))
                {
                    this.Columns[e.ColumnIndex].Width = (MinimumColumnWidth);
                }
            }
        }
        private void ColumnClicked(object sender,
                                    ColumnClickEventArgs e)
        {
            var listView = (ListView)sender;

            // Clicking the column already sorted reverses the order, so the first click on column
            // 1 goes from descending to ascending. Clicking any other column sorts it ascending.
            if (e.Column == columnSorter.SortColumn)
            {
                if (columnSorter.SortOrder == SortOrder.Ascending)
                {
                    columnSorter.SortOrder = SortOrder.Descending;
                }
                else
                {
                    columnSorter.SortOrder = SortOrder.Ascending;
                }
            }
            else
            {
                columnSorter.SortColumn = e.Column;
                columnSorter.SortOrder = SortOrder.Ascending;
            }
            // Sort reapplies the ListViewItemSorter with the updated column and order.
            listView.Sort();
        }
    }
}
