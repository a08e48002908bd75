/*
 * Hosts the lines manager in a dockable bar and moves keyboard focus to it while the mouse is over
 * the bar, so wheel scrolling reaches the lines. The constructor builds the controls, subscribes
 * the lines manager to the program's outside-line updates, wraps the manager and a spacer panel in
 * a scroll panel, and hooks MouseEnter on every nested control. Entering any hooked control
 * focuses the scroll panel and raises ActiveMouseWheel; leaving the bar clears the form's active
 * control. The Phone, DialpadBar and SetLines members all forward to the lines manager.
 */
using Fensatix.Interact.UI.Invoke;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The outside lines bar for the company directory sidebar.
    /// </summary>
    public class OutsideLinesBar : BrandedBar
    {
        /// <summary>
        /// The minimum initial width for the bar in pixels.
        /// </summary>
        private const int WIDTH = 120;

        /// <summary>
        /// The minimum initial height for the bar in pixels.
        /// </summary>
        private const int HEIGHT = 180;

        private const int ESTIMATED_LINE_HEIGHT = 1000;

        /// <summary>
        /// Handlers registered by the DirectoryForm to be notified for mouse wheel scroll actions.
        /// </summary>
        private EventHandler activeMouseWheel;

        public event EventHandler ActiveMouseWheel
        {
            // CompareExchange stores the combined delegate only if the field still holds d;
            // otherwise it returns the newer value and the loop retries with it, so a handler
            // added at the same moment on another thread is not lost.
            add
            {
                EventHandler d;
                EventHandler lsc = activeMouseWheel;
                do
                {
                    d = lsc;
                    EventHandler comb = (EventHandler)(Delegate.Combine(d, value));
                    lsc = System.Threading.Interlocked.CompareExchange(ref activeMouseWheel, comb, d);
                } while ((object)lsc != (object)d);
            }

            remove
            {
                EventHandler d;
                EventHandler lsc = activeMouseWheel;
                do
                {
                    d = lsc;
                    EventHandler comb = (EventHandler)(Delegate.Remove(d, value));
                    lsc = System.Threading.Interlocked.CompareExchange(ref activeMouseWheel, comb, d);
                } while ((object)lsc != (object)d);
            }
        }

        /// <summary>
        /// Backing delegate for OutsideLinesUpdate; its accessors use plain += and -=.
        /// </summary>
        public Data.BLFLineEventHandler outsideLinesUpdate;

        public event Data.BLFLineEventHandler OutsideLinesUpdate
        {
            add { outsideLinesUpdate += value; }
            remove { outsideLinesUpdate -= value; }
        }

        LinesManager linesManager= null;

        DevComponents.DotNetBar.PanelEx panelEx1;
        SimpleScrollPanel scrollPanel;

        /// <summary>
        /// Sets the phone object used by the bar.
        /// </summary>
        public Phone.Phone Phone
        {
            // linesManager is created by InitializeComponent in the constructor, so this setter
            // works once the bar exists.
            set { linesManager.Phone = value; }
        }

        /// <summary>
        /// Sets the dialpad bar associated with the bar.
        /// </summary>
        public DialpadBar DialpadBar
        {
            set { linesManager.DialpadBar = value; }
        }

        /// <summary>
        /// The initial size of the bar.
        /// </summary>
        protected override Size InitialSize
        {
            get { return new Size(WIDTH, HEIGHT); }
        }

        /// <summary>
        /// Constructs an OutsideLinesBar object.
        /// </summary>
        public OutsideLinesBar()
        {
            InitializeComponent();
            InitializeImages();
            InitializeStrings();
            // This must follow InitializeComponent, because linesManager is null until that method
            // creates it.
            Program.LineStateData.OutsideLinesUpdate += linesManager.OutsideLinesUpdate;

            this.SuspendLayout();
            /*
             * layout the lines manager to fill the dock panel position as specified
             * by the directory form.
             */
            scrollPanel = new SimpleScrollPanel();
            // InitializeComponent already put linesManager in panelDockContainer; a control has
            // one parent, so adding it here moves it into the scroll panel.
            scrollPanel.InnerPanel.Controls.Add(linesManager);
            scrollPanel.InnerPanel.Controls.Add(panelEx1);
            panelDockContainer.Controls.Add(scrollPanel);
            // Runs after the control tree is complete, so the scroll panel, the lines manager and
            // all their children get the MouseEnter hook.
            LayoutHandlerRecursive(panelDockContainer);
            
            this.ResumeLayout(false);
            this.panelDockContainer.VisibleChanged += ContainerVisibleChanged;
        }

        private void ContainerVisibleChanged(object sender, EventArgs e)
        {
            // The callback is passed rather than the current visibility, so the tracker reads
            // visibility whenever it calls it.
            Fensatix.Interact.Utility.FeatureUsageTracker.Instance.LogFeatureDelayed("", ContainerVisibleInvoke, 0);
        }

        /// <summary>
        /// Sets the lines found for the lines manager related to the bar.
        /// </summary>
        public void SetLines(List<Fensatix.Interact.Phone.Appearance> appearanceList, List<Data.OutsideLineData> outsideLines)
        {
            linesManager.SetLines(appearanceList, outsideLines);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            CheckAndSetFocus();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Depth-first: children are hooked before c itself, and each call adds one more handler
        /// per control.
        /// </summary>
        private void LayoutHandlerRecursive(Control c)
        {
            if (c.Controls != null)
            {
                foreach (Control ctrl in c.Controls)
                {
                    LayoutHandlerRecursive(ctrl);
                }
            }
            c.MouseEnter += new EventHandler(ChildControl_MouseEnter);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            CheckMouseMove();
            base.OnMouseEnter(e);
        }

        private void ChildControl_MouseEnter(object sender, EventArgs e)
        {
            CheckMouseMove();
        }

        /// <summary>
        /// Nothing happens unless the bar is docked and its form already holds focus, so hovering
        /// over an unfocused window moves no focus.
        /// </summary>
        private void CheckMouseMove()
        {
            if (Docked)
            {
                Form f = FindForm();
                if (f != null )
                {
                    if (f.ContainsFocus)
                    {
                        CheckAndSetFocus();
                    }
                }
            }
        }

        private void CheckAndSetFocus()
        {
            // Runs only while the scroll panel lacks focus, so repeated mouse entries raise
            // ActiveMouseWheel once per focus change. The event is raised with a null sender even
            // when Focus returns false.
            if ((this.scrollPanel.Focused == false))
            {
                bool wfArg = scrollPanel.Focus();
                if (activeMouseWheel != null)
                {
                    activeMouseWheel(null, EventArgs.Empty);
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ClearControlFocus(this, e);
        }

        /// <summary>
        /// Clearing ActiveControl takes focus away from the scroll panel, but only if the bar is
        /// docked, holds focus and its form is focused.
        /// </summary>
        private void ClearControlFocus(object sender, EventArgs e)
        {
            if (Docked)
            {
                if (ContainsFocus)
                {
                    Form form = FindForm();
                    if (form != null)
                    {
                        if (form.ContainsFocus)
                        {
                            form.ActiveControl = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// linesManager is docked to the top at child index 0 of panelDockContainer. The bar starts
        /// at InitialSize, 120 by 180 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.linesManager = new LinesManager();            
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.panelDockContainer.SuspendLayout();
            this.panelEx1.Anchor = AnchorStyles.None;
            this.panelEx1.BackColor = System.Drawing.SystemColors.Control;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new Size(100, 50);
            this.panelEx1.TabIndex = 134;
            // 
            // linesManager1
            // 
            this.linesManager.Dock = System.Windows.Forms.DockStyle.Top;
            this.linesManager.Location = new System.Drawing.Point(0, 0);
            this.linesManager.Name = "linesManager";
            this.linesManager.TabIndex = 3;
            this.panelDockContainer.Controls.Add(this.linesManager);
            this.panelDockContainer.Controls.SetChildIndex(this.linesManager, 0);
            this.panelDockContainer.Location = new System.Drawing.Point(0, 0);
            this.panelDockContainer.Name = "dockContainer";
            this.panelDockContainer.Size = new Size(290, 34);
            this.panelDockContainer.Style.Alignment = StringAlignment.Center;
            this.panelDockContainer.Style.GradientAngle = 90;
            this.panelDockContainer.TabIndex = 0;
            this.panelDockContainerItem.Name = "dockContainerItem1";
            this.panelDockContainerItem.Text = "dockContainerItem1";
            this.panelDockContainerItem.MinimumSize = new System.Drawing.Size(50, 36);
            this.AccessibleDescription = "Outside Lines";
            this.AccessibleName = "Outside Lines";
            this.CanCustomize = false;
            this.CanDockBottom = true;
            this.CanDockDocument = true;
            this.CanDockLeft = true;
            this.CanDockRight = true;
            this.CanDockTab = true;
            this.CanDockTop = true;
            this.CanHide = true;
            this.DockTabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Left;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Location = new System.Drawing.Point(254, 0);
            this.Name = "outsideLinesBar";
            this.RoundCorners = true;
            this.SelectedDockTab = 0;
            this.Size = this.InitialSize;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.panelDockContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void InitializeImages()
        {
            panelDockContainerItem.Icon = Properties.Resources.OutsideLines;
        }

        private void InitializeStrings()
        {
            panelDockContainerItem.DefaultFloatingSize = new Size(110, 180);
            this.Text =
            panelDockContainerItem.Text = Resources.StringsAnalytics.OutsideLines_Text;
        }

        private bool ContainerVisible()
        {
            return panelDockContainer.Visible;
        }

        /// <summary>
        /// Reads the panel's visibility through InvokeIfRequired, so the tracker may call it from
        /// any thread.
        /// </summary>
        private bool ContainerVisibleInvoke()
        {
            return this.InvokeIfRequired(ContainerVisible);
        }
    }
}
