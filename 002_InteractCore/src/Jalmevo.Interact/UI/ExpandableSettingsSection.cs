/*
 * A settings section that collapses to its header strip and expands back to a remembered full
 * height when the header is clicked. Every height change passes through SetBoundsCore, which
 * substitutes the header-only height whenever the section is not shown expanded. The expanded
 * height is kept in _fullHeight through the FullHeight property. OnLoad wires the header, label
 * and triangle mouse events once. A mouse-up inside the header flips Expanded, whose setter
 * resizes the control and swaps the triangle image, and the flag can be saved to and restored from
 * a shared dictionary under SectionId.
 */
using Fensatix.Interact.Annotations;
using DevComponents.DotNetBar;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Fensatix.Interact.UI
{
    public class ExpandableSettingsSection : UserControl
    {
        /// <summary>
        /// Set only in OnLoad, so before loading ShowExpanded follows Expanded alone.
        /// </summary>
        private bool _designMode;
        private bool _mouseOverHeader;
        private bool _expanded;
        private bool _onLoadedCalled;
        /// <summary>
        /// Null until a height is recorded; the FullHeight getter then falls back to the current
        /// Height.
        /// </summary>
        private int? _fullHeight;
        private IContainer components;

        protected ExpandableSettingsSection()
        {
            _designMode = false;
            _expanded = true;
            InitializeComponent();
            InitStyle();
        }

        /// <summary>
        /// Key under which the expanded flag is saved and restored; sections that keep this default
        /// share one dictionary entry.
        /// </summary>
        protected virtual string SectionId => "ExpandableSettingsSection";

        [UsedImplicitly]
        public string SectionName
        {
            get { return lblSectionName.Text; }
            set { lblSectionName.Text = value; }
        }

        [UsedImplicitly]
        public string SectionTitle
        {
            get { return SectionName; }
            set { SectionName = value; }
        }

        [UsedImplicitly]
        public Color LegendColor
        {
            get { return lblSectionName.ForeColor; }
            set { lblSectionName.ForeColor = value; }
        }

        [UsedImplicitly]
        public bool DrawText
        {
            get { return lblSectionName.Visible; }
            set { lblSectionName.Visible = value; }
        }

        // Scale of the header font against the section's standard header size.
        [UsedImplicitly]
        public float FontScaleHeader
        {
            get { return _fontScaleHeader; }
            set
            {
                _fontScaleHeader = value;
                // Header font size is 9.75 pt times the scale, e.g. 1.2 gives bold 11.7 pt.
                lblSectionName.Font = FontHelper.Instance.CreateFont(FontStyle.Bold, 9.75F * value);
            }
        }
        private float _fontScaleHeader = 1F;

        [UsedImplicitly]
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                // No equality check: assigning the current value still resizes the control and
                // resets the triangle image.
                _expanded = value;
                UpdateExpandedState();
            }
        }

        /// <summary>
        /// Queried on every use, and true whenever the hosting process is named devenv.
        /// </summary>
        private static bool InDesignMode => (Process.GetCurrentProcess().ProcessName == "devenv");

        private bool ShowExpanded => _designMode || Expanded;

        protected int FullHeight
        {
            private get { return _fullHeight ?? Height; }
            set
            {
                // Inside the designer the height is not recorded or applied.
                if (InDesignMode)
                {
                    return;
                }

                _fullHeight = value;
                // While collapsed the new height is only stored, and it takes effect on the next
                // expand through SetHeight().
                if (ShowExpanded)
                {
                    if (Height != value)
                    {
                        Height = value;
                        // The content panel is sized explicitly to fill what lies below its top
                        // edge.
                        panelContent.Height = Height - panelContent.Top;
                    }
                }
            }
        }

        private void InitStyle()
        {
            Font = FontHelper.Instance.CreateFont(Font);
            lblSectionName.Font =
                FontHelper.Instance.CreateFont(FontStyle.Bold, 9.75F);
            lblSectionName.ForeColor = ThemeSupport.ImportantText;
            BackColor = ThemeSupport.WindowBackground;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Guards the one-time setup so a second load does not attach the header handlers
            // twice.
            if (_onLoadedCalled)
            {
                return;
            }

            _onLoadedCalled = true;

            _designMode = InDesignMode;
            // Captures the current Height as the expanded height if none was recorded yet;
            // _designMode is set first because the later sizing reads ShowExpanded.
            _fullHeight = FullHeight;
            InitHeader();
            SetPanelHeaderSize();
            UpdateTrianglePictureBox(false, false);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // Reapplies the expanded height on becoming visible; if collapsed, SetBoundsCore
                // turns this into the header height.
                Height = FullHeight;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // For example, when collapsed with the header dock at Top 0 and Height 38, any
            // requested height becomes 38, whichever caller set it.
            int newHeight = ShowExpanded ? height : CollapsedHeight();
            base.SetBoundsCore(x, y, width, newHeight, specified);
        }

        private void InitHeader()
        {
            lblSectionName.SizeChanged += OnSectionNameSizeChanged;
            AddHeaderEvents(panelHeader);
            AddHeaderEvents(lblSectionName);
            AddHeaderEvents(pctTriangle);
            panelHeader.Paint += OnPanelHeaderPaint;
        }

        /// <summary>
        /// Adds the necessary UI event handlers to a UI control that serves as (the parent of) our header.
        /// </summary>
        /// <param name="control">Parent of our header</param>
        protected virtual void AddHeaderEvents(Control control)
        {
            control.MouseEnter += OnPanelHeaderMouseEnter;
            control.MouseLeave += OnPanelHeaderMouseLeave;
            control.MouseDown += OnPanelHeaderMouseDown;
            control.MouseUp += OnPanelHeaderMouseUp;
        }

        private void OnPanelHeaderMouseUp(object sender, MouseEventArgs mouseEventArgs)
        {
            // The cursor is checked again on release, so pressing in the header and releasing
            // outside it does not toggle.
            if (IsCollapsible && MouseStillInHeaderRegion())
            {
                Expanded = !Expanded;
            }
        }

        private bool MouseStillInHeaderRegion()
        {
            Rectangle r = panelHeader.ClientRectangle;
            // Cursor.Position is in screen coordinates and is converted to the header's client
            // space before the test.
            return r.Contains(panelHeader.PointToClient(Cursor.Position));
        }

        private void OnPanelHeaderMouseDown(object sender, MouseEventArgs e)
        {
            UpdateTrianglePictureBox();
        }

        private void OnPanelHeaderPaint(object sender, PaintEventArgs e)
        {
            // The dotted border shows only while hovered; the enter and leave handlers invalidate
            // the header so it appears and disappears.
            if (!_mouseOverHeader)
            {
                return;
            }

            Pen grayPen = new Pen(Color.Silver)
            {
                DashPattern = new float[] {1, 2}
            };

            // Width - 1 and Height - 1 keep the right and bottom edges inside the client area.
            e.Graphics.DrawRectangle(grayPen,
                new Rectangle(0, 0, panelHeader.Width - 1, panelHeader.Height - 1));
        }

        private void OnPanelHeaderMouseLeave(object sender, EventArgs eventArgs)
        {
            _mouseOverHeader = false;
            UpdateTrianglePictureBox();
            panelHeader.Invalidate();
        }

        private void OnPanelHeaderMouseEnter(object sender, EventArgs eventArgs)
        {
            _mouseOverHeader = true;
            UpdateTrianglePictureBox();
            panelHeader.Invalidate();
        }

        private void OnSectionNameSizeChanged(object sender, EventArgs eventArgs)
        {
            SetPanelHeaderSize();
        }

        protected virtual void SetPanelHeaderSize()
        {
            // The header is as wide as the label's right edge plus a 10 pixel margin, e.g. Left 42
            // plus Width 93 gives 145, and it is recomputed whenever the label resizes.
            panelHeader.Width = lblSectionName.Left + lblSectionName.Width + 10;
        }

        private void UpdateExpandedState()
        {
            SetHeight();
            UpdateTrianglePictureBox();
        }

        private void SetHeight()
        {
            // the expanded height is kept before the section collapses
            _fullHeight = FullHeight;
            // Assigning Height goes through SetBoundsCore, which applies the same
            // expanded-or-collapsed choice again.
            int h = ShowExpanded ? FullHeight : CollapsedHeight();
            Height = h;
        }

        /// <summary>
        /// Sets the height the section has when expanded (its header and content).
        /// </summary>
        internal void SetHeight(int height)
        {
            // Routes through the FullHeight setter, as SetHeaderHeight does, so it is ignored
            // inside the designer.
            FullHeight = height;
        }

        private int CollapsedHeight()
        {
            // The collapsed height is the bottom edge of the header dock, e.g. 0 + 38 = 38.
            return panelHeaderDock.Top + panelHeaderDock.Height;
        }

        private void UpdateTrianglePictureBox(bool mouseOver = false, bool mouseDown = false)
        {
            // Reads the _expanded flag itself, not ShowExpanded, so in design mode the image still
            // follows the flag.
            if (!_expanded)
            {
                SetCollapsedTrianglePictureBoxImage(mouseOver, mouseDown);
            }
            else
            {
                SetExpandedTrianglePictureBoxImage(mouseOver, mouseDown);
            }
        }

        private void SetExpandedTrianglePictureBoxImage(bool mouseOver = false, bool mouseDown = false)
        {
            if (mouseDown)
            {
                pctTriangle.Image = UIResource.TriangleDownPressed20;
            }
            else if (mouseOver)
            {
                pctTriangle.Image = UIResource.TriangleDownMouseOver20;
            }
            else
            {
                pctTriangle.Image = UIResource.TriangleDown20;
            }
        }

        private void SetCollapsedTrianglePictureBoxImage(bool mouseOver = false, bool mouseDown = false)
        {
            if (mouseDown)
            {
                pctTriangle.Image = UIResource.TriangleRightPressed20;
            }
            else if (mouseOver)
            {
                pctTriangle.Image = UIResource.TriangleRightMouseOver20;
            }
            else
            {
                pctTriangle.Image = UIResource.TriangleRight20;
            }
        }

        /// <summary>
        /// Whether a click on the header collapses and expands the section.
        /// </summary>
        [UsedImplicitly]
        public bool IsCollapsible { get; set; } = true;

        /// <summary>
        /// Sets the height the section has when expanded.
        /// </summary>
        protected void SetHeaderHeight(int height)
        {
            FullHeight = height;
        }

        public void SaveExpandedState(Dictionary<string, bool> expandableSections)
        {
            SaveExpandedSectionState(expandableSections);
        }

        public void RestoreExpandedState(Dictionary<string, bool> expandedSections)
        {
            RestoreExpandedSectionState(expandedSections);
        }

        // Save and Restore our expanded settings from our options dictionary
        public virtual void SaveExpandedSectionState(Dictionary<string, bool> expandableSections)
        {
            // Overwrites any earlier entry stored under the same SectionId.
            expandableSections[SectionId] = Expanded;
        }

        public virtual void RestoreExpandedSectionState(Dictionary<string, bool> expandedSections)
        {
            // A missing key leaves the current state untouched, and a present one goes through the
            // Expanded setter, which resizes the section.
            if (expandedSections.ContainsKey(SectionId))
            {
                Expanded = expandedSections[SectionId];
            }
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a Top-docked header dock holding the header panel with its triangle, label and a
        /// hidden disabled checkbox, plus a Fill content panel. panelContent is added before
        /// panelHeaderDock so the header claims the top strip and the content takes the rest.
        /// </summary>
        private void InitializeComponent()
        {
            pctTriangle = new PictureBox();
            cbLogin = new CheckBox();
            lblSectionName = new Label();
            panelHeader = new PanelEx();
            panelContent = new PanelEx();
            panelHeaderDock = new PanelEx();
            ((ISupportInitialize)(pctTriangle)).BeginInit();
            panelHeader.SuspendLayout();
            panelHeaderDock.SuspendLayout();
            SuspendLayout();
            // 
            // pctTriangle
            // 
            pctTriangle.Location = new Point(10, 8);
            pctTriangle.Name = "pctTriangle";
            pctTriangle.Size = new Size(20, 20);
            pctTriangle.TabIndex = 1;
            pctTriangle.TabStop = false;
            // 
            // cbLogin
            // 
            cbLogin.Name = "cbLogin";
            cbLogin.Location = new Point(3, 3);
            cbLogin.Size = new Size(15, 14);
            cbLogin.AutoSize = true;
            cbLogin.TabIndex = 3;
            cbLogin.TabStop = false;
            cbLogin.Visible = false;
            cbLogin.Enabled = false;
            // 
            // lblSectionName
            // 
            lblSectionName.AutoSize = true;
            lblSectionName.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblSectionName.ForeColor = Color.Silver;
            lblSectionName.Location = new Point(42, 10);
            lblSectionName.Name = "lblSectionName";
            lblSectionName.Size = new Size(93, 19);
            lblSectionName.TabIndex = 0;
            lblSectionName.Text = "Login Options";
            // 
            // panelHeader
            // 
            panelHeader.AutoSize = true;
            panelHeader.Controls.Add(pctTriangle);
            panelHeader.Controls.Add(cbLogin);
            panelHeader.Controls.Add(lblSectionName);
            panelHeader.Cursor = Cursors.Hand;
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Location = new Point(0, 0);
            panelHeader.Name = "panelHeader";
            panelHeader.Size = new Size(289, 38);
            panelHeader.TabIndex = 13;
            // 
            // panelContent
            // 
            panelContent.Dock = DockStyle.Fill;
            panelContent.Location = new Point(0, 6);
            panelContent.Name = "panelContent";
            panelContent.Size = new Size(303, 364);
            panelContent.TabIndex = 10;
            // 
            // panelHeaderDock
            // 
            panelHeaderDock.Controls.Add(panelHeader);
            panelHeaderDock.Dock = DockStyle.Top;
            panelHeaderDock.Location = new Point(0, 0);
            panelHeaderDock.Name = "panelHeaderDock";
            panelHeaderDock.Size = new Size(303, 38);
            panelHeaderDock.TabIndex = 11;
            // 
            // ExpandableSettingsSection
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(panelContent);
            Controls.Add(panelHeaderDock);
            Name = "ExpandableSettingsSection";
            Size = new Size(303, 370);
            ((ISupportInitialize)(pctTriangle)).EndInit();
            panelHeader.ResumeLayout(false);
            panelHeader.PerformLayout();
            panelHeaderDock.ResumeLayout(false);
            panelHeaderDock.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Protected so derived sections can reach the header and content controls.
        /// </summary>
        protected PictureBox pctTriangle;
        protected CheckBox cbLogin;
        protected Label lblSectionName;
        protected PanelEx panelHeader;
        protected PanelEx panelContent;
        protected PanelEx panelHeaderDock;

        #endregion
    }
}
