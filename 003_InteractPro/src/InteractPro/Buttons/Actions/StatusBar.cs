/*
 * Builds a dockable queue-status bar: a status display and a menu strip sit in a scroll container,
 * and a bottom button panel holds a queue drop-down and a hidden launch button. The constructor
 * runs InitializeComponent to create and position the controls. InitIcon then loads the resource
 * texts, wires the launch click and places both panels in the dock container. Initialize starts
 * the status display and rebuilds the drop-down on every QueueManager update. Hovering any hooked
 * control moves focus into the scroll container and raises ActiveMouseWheel, while leaving the bar
 * clears the parent form's active control.
 */
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Server;
using Fensatix.Interact.Data;
using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
  public partial class StatusBar : BrandedBar
    {
        /// <summary>
        /// Raised with a null sender, only when SetContainerFocus actually moves focus into the
        /// scroll container.
        /// </summary>
        public event EventHandler ActiveMouseWheel;
        private SimpleScrollPanel mContainerPanel;
        private const int STATUS_TEXT_WIDTH = 975; 
        private const int AUTO_HIDE_PANEL_HEIGHT = 250;
        /// <summary>
        /// Matches the dock container's 985x250 size and is assigned to Size at the end of
        /// InitializeComponent.
        /// </summary>
        protected override Size InitialSize
        {
            get { return new Size(985, 250); }
        }
        private PanelEx _MenuPanel;
        private StatusDisplay _MainView;
        private PanelEx _ButtonPanel;
        private const int BUTTON_PANEL_HEIGHT = 1000;
        private MetroUIButtonX _QueueButton;
        private MetroUIButtonX _StartViewButton;
        public StatusBar()
        {
            InitializeComponent();

            InitializeImages();
            InitIcon();

            // Add a handler to hide/show the pop-out
            panelDockContainer.VisibleChanged += PanelDockContainer_VisibleChanged;
        }

        /// <summary>
        /// Passes IsViewVisible as a delegate so the pop-out reads the dock container's visibility
        /// on the UI thread.
        /// </summary>
        private void PanelDockContainer_VisibleChanged(object sender, EventArgs e)
        {
            this.UpdateAutoHidePanel(this.PanelDockedHorizontally, StatusBarResources.ToolTip_Title, IsViewVisible, AUTO_HIDE_PANEL_HEIGHT);
        }

        private Action _LaunchView ;

        /// <summary>
        /// The getter is private, so only the launch-button click reads it. A null value makes that
        /// click do nothing.
        /// </summary>
        public Action LaunchView
        {
            private get { return _LaunchView; }
            set { _LaunchView = value; }
        }

        public bool ViewVisible
        {
            set { Visible = value; }
        }

        /// <summary>
        /// Collapses the panel to zero height rather than hiding it. True restores the theme's
        /// height.
        /// </summary>
        public bool ButtonPanelVisible
        {
            set { _ButtonPanel.Height = value ? ThemeSupport.BUTTON_PANEL_HEIGHT : 0; }
        }


        /// <summary>
        /// Runs through the UI extension. The icon is first reset to the tray icon. Unless the
        /// display shows LicenseExceeded, it is then replaced by the main icon for Monitoring or
        /// the warning icon for any other state, so LicenseExceeded keeps the tray icon.
        /// </summary>
        public void RefreshTitle()
        {
            this.UI(() =>
            {
                panelDockContainerItem.Icon = BrandingSupport.TrayIcon;
                if (_MainView.Display != StatusDisplay.DisplayEnum.LicenseExceeded)
                {
                panelDockContainerItem.Icon = _MainView.Display == StatusDisplay.DisplayEnum.Monitoring ? BrandingSupport.MainIcon : BrandingSupport.WarningIcon;
                }

                // Refresh the auto-hide panel, if any
                Form dockSiteOwner = this.GetAutoHidePanel();
                if (dockSiteOwner != null)
                    dockSiteOwner.Refresh();
            });
        }

      /// <summary>
      /// Each call adds another QueueUpdate subscription. Rebuilds go through BeginInvokeIfRequired
      /// so the menu is changed on the control's thread.
      /// </summary>
      public void Initialize()
        {
            // Initial state
            _MainView.Initialize();
            SetSubitems();
            QueueManager.Instance.QueueUpdate += (sender, queue) => this.BeginInvokeIfRequired(SetSubitems);
        }

        /// <summary>
        /// leftSide starts at 975 and moves to the queue button's X when that button is shown,
        /// placing the launch button 10 pixels to its left: 559 - 10 - 200 = 349. Without the queue
        /// button it would be 975 - 210 = 765.
        /// </summary>
        private void InitializeComponent()
        {
            int leftSide = 975;
            _MenuPanel = new PanelEx();
            _MainView = new StatusDisplay(this);
            bool showQueueButton = true;
            _QueueButton = new MetroUIButtonX();
            _StartViewButton = new MetroUIButtonX();
            _ButtonPanel = new PanelEx();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.panelDockContainer.SuspendLayout();
            // 
            // _MenuPanel
            // 
            this._MenuPanel.BackColor = ThemeSupport.Background2;
            this._MenuPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._MenuPanel.Location = new System.Drawing.Point(0, 0);
            this._MenuPanel.Name = "_MenuPanel";
            this._MenuPanel.Size = new System.Drawing.Size(975, 31);
            this._MenuPanel.TabIndex = 9;
            // 
            // _ButtonPanel
            // 
            this._ButtonPanel.Size = new System.Drawing.Size(975, 1000);
            this._ButtonPanel.BackColor = ThemeSupport.Background2;
            this._ButtonPanel.Dock = DockStyle.Bottom;
            if (showQueueButton)
            {
                this._QueueButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this._QueueButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
                this._QueueButton.AutoExpandOnClick = true;
                this._QueueButton.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
                this._QueueButton.Location = new System.Drawing.Point(559, 0);
                this._QueueButton.Name = "_QueueButton";
                this._QueueButton.Size = new System.Drawing.Size(200, 29);
                this._QueueButton.Text = "Fensatix Queues";
                leftSide = this._QueueButton.Location.X;

                this._QueueButton.TabIndex = 11;
                this._ButtonPanel.Controls.Add(this._QueueButton);
                this._ButtonPanel.Height = ThemeSupport.BUTTON_PANEL_HEIGHT;
            }
            
            this._StartViewButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._StartViewButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._StartViewButton.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this._StartViewButton.Location = new System.Drawing.Point(leftSide - 10 - 200, 0);
            this._StartViewButton.Name = "_StartViewButton";
            this._StartViewButton.Size = new System.Drawing.Size(200, 29);
            this._StartViewButton.TabIndex = 12;
            this._StartViewButton.Text = "View Call Queues";
            
            this._StartViewButton.Visible = false;
            this._ButtonPanel.Controls.Add(this._StartViewButton);
            // 
            // panelDockContainer
            // 
            this.panelDockContainer.Location = new System.Drawing.Point(0, 0);
            this.panelDockContainer.Name = "panelDockContainer";
            this.panelDockContainer.Size = new System.Drawing.Size(985, 250);
            this.panelDockContainer.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelDockContainer.Style.GradientAngle = 90;
            this.panelDockContainer.TabIndex = 10;
            // 
            // panelDockContainerItem
            // 
            this.panelDockContainerItem.Name = "panelDockContainerItem";
            this.panelDockContainerItem.Text = "panelDockContainerItem";
            this.panelDockContainerItem.MinimumSize = new System.Drawing.Size(985, 112);
            // 
            // StatusBar (this)
            // 
            this.AccessibleDescription = "Queue status and controls";
            this.AccessibleName = "Queue Status and Controls";
            this.CanCustomize = false;
            this.CanDockBottom = true;
            this.CanDockDocument = false;
            this.CanDockLeft = true;
            this.CanDockRight = true;
            this.CanDockTab = false;
            this.CanDockTop = true;
            this.CanHide = true;
            this.DockTabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Bottom;
            this.DoubleBuffered = false;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "StatusBar";
            this.RoundCorners = true;
            this.SelectedDockTab = 0;
            this.Size = this.InitialSize;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.panelDockContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private void InitializeImages()
        {
            panelDockContainerItem.Icon = BrandingSupport.TrayIcon;
        }

        /// <summary>
        /// Runs after InitializeComponent, so both buttons exist and their hard-coded texts are
        /// overwritten with resource strings.
        /// </summary>
        private void InitIcon()
        {
            panelDockContainerItem.DefaultFloatingSize = new System.Drawing.Size(400, 145);
            Text = panelDockContainerItem.Text = StatusBarResources.StatusBar;
            if (_QueueButton != null)
            {
                _QueueButton.Text = StatusBarResources.Queues;
                // Builds the drop-down from QueueManager's current state once, before Initialize
                // subscribes to updates.
                SetSubitems();
            }
            if (_StartViewButton != null)
            {
                _StartViewButton.Text = StatusBarResources.ViewCallQueue;
                _StartViewButton.Click += _StartViewButton_Click;
            }
            // Hides the whole bar until a caller sets ViewVisible to true.
            ViewVisible = false;
            _ButtonPanel.BackColor = ThemeSupport.Background2;
            SuspendLayout();
            mContainerPanel = StatusBarResources.ContainerPanel;
            mContainerPanel.Controls.AddRange(new Control[] { _MainView, _MenuPanel });
            this.panelDockContainer.Controls.Add(this.mContainerPanel);
            this.panelDockContainer.Controls.Add(this._ButtonPanel);
            // Mouse-enter hooks are attached after every panel is added, so only controls present
            // at this point get them.
            InitializeUserState();
            this.SetOnControlandDescendents(this.panelDockContainer);
            ResumeLayout(false);

            ThemeSupport.ThemeChanged(this);
        }

        /// <summary>
        /// Focus is redirected into the scroll container before the base handler runs.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            SetContainerFocus();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Walks the tree depth-first and hooks every control, including the one passed in.
        /// </summary>
        private void SetOnControlandDescendents(Control control)
        {
            if (control.Controls != null)
            {
                foreach (Control item in control.Controls)
                {
                    this.SetOnControlandDescendents(item);
                }
            }
            control.MouseEnter += this.Control_MouseEnter;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            SetFocusToMouse();
            base.OnMouseEnter(e);
        }

        private void Control_MouseEnter(object sender, EventArgs e)
        {
            SetFocusToMouse();
        }

        /// <summary>
        /// Acts only when the bar is docked and its form already holds focus, so hovering does not
        /// pull focus from another window.
        /// </summary>
        private void SetFocusToMouse()
        {
            if (this.Docked && this.FindForm() is Form frm)
            {
                if (frm.ContainsFocus)
                {
                    SetContainerFocus();
                }
            }
        }

        /// <summary>
        /// The Focused check means repeated mouse entries raise ActiveMouseWheel once, until focus
        /// leaves the container.
        /// </summary>
        private void SetContainerFocus()
        {
            if (!this.mContainerPanel.Focused)
            {
                this.mContainerPanel.Focus();
                if (this.ActiveMouseWheel != null)
                    this.ActiveMouseWheel(null, EventArgs.Empty);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            pnlStatusDock_MouseLeave(this, e);
        }

        /// <summary>
        /// Clearing the manager's parent-form ActiveControl moves focus out of a docked bar. A
        /// floating or unfocused bar is left alone.
        /// </summary>
        private void pnlStatusDock_MouseLeave(object sender, EventArgs e)
        {
            if (this.Docked && this.ContainsFocus)
            {
                if (this.Owner != null)
                    if (this.Owner is DotNetBarManager mgr)
                    {
                        mgr.ParentForm.ActiveControl = null;
                    }
            }
        }
        /// <summary>
        /// Rebuilds from scratch: Options first, then the ACD toggle only if agent queues exist,
        /// reading Logout if any queue is logged in. After that comes one entry per visible queue.
        /// Phone may be null, and then the toggle does nothing.
        /// </summary>
        private void SetSubitems()
        {
            ButtonItem item = null;

            _QueueButton.SubItems.Clear();
            item = new ButtonItem();
            item.Text = StatusBarResources.Options;
            _QueueButton.SubItems.Add(item);
            if (QueueManager.Instance.AgentQueues.Count > 0)
            {
                // the ACD login: to or from all the user's queues at once
                item = new ButtonItem();
                item.Text = QueueManager.Instance.AgentQueues.Exists(q => q.LoggedIn) ? StatusBarResources.AcdLogout : StatusBarResources.AcdLogin;
                item.Click += (sender, e) => Phone?.ACDLogin();
                _QueueButton.SubItems.Add(item);
            }

            foreach (QueueManagementInfo qmi in QueueManager.Instance.VisibleQueues)
            {
                _QueueButton.SubItems.Add(GetQueueItem(qmi));
            }
        }
        /// <summary>
        /// Submenu order: pop-out for my queue (only with agents), login toggle (only for agents),
        /// open chat, then transfer (only with agents). The login lambda reads LoggedIn at click
        /// time, so it flips the current state even if the label is stale. Tag carries the queue
        /// Id.
        /// </summary>
        private ButtonItem GetQueueItem(QueueManagementInfo qmi)
        {
            bool hasAgents = qmi.Agents.Count > 0;

            ButtonItem retValue = null;
            ButtonItem my = new ButtonItem();
            if (hasAgents)
            {
                ButtonItem myQ = new ButtonItem();
                myQ.Text = StatusBarResources.PopoutMyQueue;
                my.SubItems.Add(myQ);
            }
            if (qmi.IsAgent)
            {
                ButtonItem login = new ButtonItem();
                login.Text = qmi.LoggedIn ? StatusBarResources.QueueLogout : StatusBarResources.QueueLogin;
                login.Click += (sender, e) => QueueManager.Instance.QueueLogin(qmi, !qmi.LoggedIn);
                my.SubItems.Add(login);
            }
            retValue = new ButtonItem();
            retValue.Text = StatusBarResources.OpenQueueChat;
            my.SubItems.Add(retValue);
            if (hasAgents)
                my.SubItems.Add(GetAgentSubItem(qmi));
            my.Text = StatusBarResources.QueueButtonTextFormat2_0(qmi.DisplayName);
            my.Tag = qmi.Id;
            return my;
        }
        /// <summary>
        /// Always starts with a transfer-to-none entry, followed by one entry per agent prefixed
        /// with the Queues text and ". ".
        /// </summary>
        private ButtonItem GetAgentSubItem(QueueManagementInfo qmi)
        {
            ButtonItem retValue = null;
            ButtonItem ag = new ButtonItem();
            ag.Text = StatusBarResources.TransferToAgent;
            retValue = new ButtonItem();
            retValue.Text = StatusBarResources.TransferToNone;
            ag.SubItems.Add(retValue);
            foreach (QueueAgent qa in (qmi.Agents))
            {
                retValue = new ButtonItem();
                retValue.Text = StatusBarResources.Queues + ". " + qa.Name;
                ag.SubItems.Add(retValue);

            }
            return ag;
        }
        private void _StartViewButton_Click(object sender, EventArgs e)
        {
            if (LaunchView != null)
                LaunchView.Invoke();
        }

        private bool ViewVisibleAccessor()
        {
            return panelDockContainer.Visible;
        }
        /// <summary>
        /// InvokeIfRequired lets this be called from any thread while the Visible read happens on
        /// the control's thread.
        /// </summary>
        private bool IsViewVisible()
        {
            return InvokeExtensions.InvokeIfRequired<bool>(this, ViewVisibleAccessor);
        }
    }
}
