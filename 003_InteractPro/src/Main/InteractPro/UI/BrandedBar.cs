/*
 * A docking bar built on the DotNetBar Bar that hosts one themed panel container and gives
 * subclasses hooks for resetting size and visibility. The constructor builds the container item
 * and panel, subscribes to dock changes, then applies the theme colour outside the designer. State
 * and the auto-hide helpers read the bar's docking properties to report whether it is docked,
 * floating or popped out, and to title and size the pop-out form. A paint handler fills the
 * background and centres an optional branding logo in a 130-pixel band.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The states a bar may be in
    /// </summary>
    public enum CollapseBarStates
    {
        Docked,
        Floating,
        AutoHide
    }

    public class BrandedBar : Bar
    {
        // floating size of the call bars
        protected const int USERINFOBAR_DEFAULT_FLOAT_WIDTH = 207;
        protected const int USERINFOBAR_DEFAULT_FLOAT_HEIGHT = 352;

        protected DevComponents.DotNetBar.PanelDockContainer panelDockContainer;
        protected DevComponents.DotNetBar.DockContainerItem panelDockContainerItem;

        /// <summary>
        /// Backing field for BrandingLogo; when it is null the paint handler draws only the
        /// background.
        /// </summary>
        Image m_img;
        public BrandedBar()
        {
            InitializeComponent();
            SetupDockLocations();

            if (!DesignMode)
                SetColorTheme();
        }

        protected Image BrandingLogo
        {
            get { return m_img; }
            set { m_img = value; }
        }
        public override Icon Icon
        {
            get { return panelDockContainerItem.Icon; }
        }
        protected virtual Size InitialSize
        {
            get { return new Size(1182, 801); }
        }

        /// <summary>
        /// Restores the subclass's initial size and visibility, then runs the subclass hook last so
        /// it sees the reset values.
        /// </summary>
        public void ResetLayout()
        {
            Size = InitialSize;
            Visible = getInitialVisibility();
            DoInternalLayoutReset();

        }
        public virtual void SetColorTheme()
        {
            BackColor = ThemeSupport.BackgroundMain;
            this.Refresh();
        }
        protected virtual void DoInternalLayoutReset()
        {
        }
        protected virtual bool getInitialVisibility()
        {
            return false;
        }

        /// <summary>
        /// The size the bar needs to hold its immediate child, the dock container panel.
        /// </summary>
        protected Size ImmediateChildSize()
        {
            // Adds the bar's non-client border (Size minus ClientSize) to the panel size, e.g. a
            // 200x300 panel in a 210x330 bar with a 200x300 client area needs 210x330.
            return panelDockContainer.Size + (Size - ClientSize);
        }

        /// <summary>
        /// Whether the bar is docked, floating or auto-hidden.
        /// </summary>
        public CollapseBarStates State
        {
            get
            {
                // Auto-hide is checked first, so an auto-hidden bar never reports Docked or
                // Floating.
                if (AutoHide || BarState == eBarState.AutoHide)
                    return CollapseBarStates.AutoHide;
                return Docked ? CollapseBarStates.Docked : CollapseBarStates.Floating;
            }
        }

        /// <summary>
        /// True when the bar is docked along the top or bottom of its dock site.
        /// </summary>
        protected bool PanelDockedHorizontally
        {
            get { return DockSide == eDockSide.Top || DockSide == eDockSide.Bottom; }
        }

        /// <summary>
        /// The form showing the bar while it is auto-hidden and popped out, or null.
        /// </summary>
        protected Form GetAutoHidePanel()
        {
            // Also null when the parent is not a Form.
            return AutoHide && AutoHideVisible ? Parent as Form : null;
        }

        /// <summary>
        /// Titles the auto-hide pop-out and, when docked horizontally with the view shown, gives it its height.
        /// </summary>
        protected void UpdateAutoHidePanel(bool dockedHorizontally, string title, Func<bool> isViewVisible, int height)
        {
            Form panel = GetAutoHidePanel();
            if (panel == null)
                return;

            panel.Text = title;
            // Thanks to short-circuiting, isViewVisible is only called when the bar is docked
            // horizontally.
            if (dockedHorizontally && isViewVisible())
                Height = height;
        }

        private void InitializeComponent()
        {
            this.panelDockContainerItem = new DevComponents.DotNetBar.DockContainerItem();
            this.panelDockContainer = new DevComponents.DotNetBar.PanelDockContainer();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.panelDockContainer.SuspendLayout();
            // panelDocContainer
            this.panelDockContainer.BackColor = ThemeSupport.BackgroundMain;
            // panelDockContainerItem
            this.panelDockContainerItem.Control = this.panelDockContainer;
            this.panelDockContainerItem.Stretch = true;
            // base
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Client;
            this.AlwaysDisplayDockTab = true;
            this.AntiAlias = true;
            this.AutoCreateCaptionMenu = false;
            this.BackColor = ThemeSupport.BackgroundMain;
            this.Controls.Add(this.panelDockContainer);
            this.Font = new System.Drawing.Font("Segoe UI", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ForeColor = ThemeSupport.WhiteText;
            this.DockedBorderStyle = DevComponents.DotNetBar.eBorderType.None;
            this.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.ResizeHandle;
            this.HideFloatingInactive = false;
            this.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.panelDockContainerItem});
            this.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
            this.Location = new System.Drawing.Point(0, 0);
            this.Stretch = true;
            this.TabIndex = 10;
            this.TabStop = false;
            this.WrapItemsDock = false;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.panelDockContainer.ResumeLayout(false);

        }

        protected void SetupDockLocations()
        {
            this.DockChanged += new EventHandler(BrandedBar_DockChanged);
        }

        void BrandedBar_DockChanged(object sender, EventArgs e)
        {
        }
        private void BrandedBar_Paint(object sender, PaintEventArgs e)
        {
            SolidBrush sb = new SolidBrush(BackColor);
            e.Graphics.FillRectangle(sb, Bounds);
            sb.Dispose();

            Image bg = this.BrandingLogo;
            if (bg != null)
            {

                float x = 0f;
                float y = 75f;
                float logoHeight;
                // The logo is drawn 491 wide, and the height below keeps its 491:101 aspect ratio.
                float logoWidth = 491;
                //Tighten the logo if the form is really narrow
                if (Bounds.Width < 275)
                {
                    // For example, a width of 200 gives a logo width of 100, a height of about
                    // 20.6, x = 50 and y of about 54.7.
                    logoWidth = Bounds.Width / 2f;
                }
                logoHeight = logoWidth / (491f / 101f);
                x = (Bounds.Width - logoWidth) / 2; 
                y = (130f - logoHeight) / 2;

                // The previous interpolation mode is saved and restored, so later drawing on the
                // same Graphics is not affected.
                System.Drawing.Drawing2D.InterpolationMode imode = e.Graphics.InterpolationMode;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                e.Graphics.DrawImage(bg, x, y, logoWidth, logoHeight);
                e.Graphics.InterpolationMode = imode;
            }
        }
    }
}
