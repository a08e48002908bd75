/*
 * Lists the calls that are currently in a conference, one row per call, inside a dockable
 * DotNetBar bar. Assigning Phone subscribes to new calls. Each call's update and end events post
 * ShowMembers onto the UI thread, and ShowMembers rebuilds the rows from the phone's call table.
 * Every row shares one context menu, whose clicks come back through ProcessCommand.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Framework;
using Fensatix.Interact.Modules.Tapi;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Serializable;
using DevComponents.DotNetBar;
using Singletons;

namespace Fensatix.Interact.UI
{
	public partial class ConferenceBar : DevComponents.DotNetBar.Bar
	{
		private PanelDockContainer _dockContainer;
		private DockContainerItem _dockContainerItem;
		private ContactsDisplayMgr _detailsPanel;
		private Phone.Phone _phone;
		private CallHistoryContextMenu _contextMenu;
		private UI.Framework.Contacts.ContactControlProxy _contactControlProxy;
		private Interact.Data.ProConfigurationExpert _configuration;

		object ConferenceBarLock = new object();

		/// <summary>
		/// InitializeComponent must run first, because InitializeComponent2 sets properties on the
		/// dock item that it creates.
		/// </summary>
		public ConferenceBar(Data.ProConfigurationExpert configExpert)
		{
			this._configuration = configExpert;

			InitializeComponent();
			InitializeComponent2();

			// A single menu instance is handed to every row, so its click handler is wired only
			// once here.
			ContextMenu = new CallHistoryContextMenu();
			ContextMenu.ItemClick += new System.EventHandler(OnContextMenuItemClick);
		}

		private void InitializeComponent()
		{
			this._dockContainerItem = new DevComponents.DotNetBar.DockContainerItem();
			this._dockContainer = new DevComponents.DotNetBar.PanelDockContainer();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// dockContainer1
			//
			this._dockContainer.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this._dockContainer.Controls.Add(this._detailsPanel);
			this._dockContainer.Location = new System.Drawing.Point(0, 0);
			this._dockContainer.Name = "dockContainer1";
			this._dockContainer.Size = new System.Drawing.Size(210, 242);
			this._dockContainer.Style.Alignment = System.Drawing.StringAlignment.Center;
			this._dockContainer.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(167)))), ((int)(((byte)(166)))), ((int)(((byte)(170)))));
			this._dockContainer.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(125)))), ((int)(((byte)(130)))));
			this._dockContainer.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this._dockContainer.Style.GradientAngle = 90;
			this._dockContainer.TabIndex = 0;
			// 
			// dockContainerItem1
			// 
			this._dockContainerItem.Control = this._dockContainer;
			this._dockContainerItem.Name = "dockContainerItem1";
			this._dockContainerItem.Text = "dockContainerItem1";
			// 
			// autohidableBar1
			// 
			this.AccessibleDescription = "DotNetBar Bar (autohidableBar1)";
			this.AccessibleName = "DotNetBar Bar";
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.AutoSyncBarCaption = true;
			this.AutoCreateCaptionMenu = false;
			this.CanCustomize = false;
			this.CanDockBottom = false;
			this.CanDockLeft = false;
			this.CanDockRight = false;
			this.CanDockTab = false;
			this.CanDockTop = false;
			this.CanDockDocument = false;
			this.CanHide = false;
			this.Controls.Add(this._dockContainer);
			this.DockTabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Left;
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
			this.HideFloatingInactive = false;
			this.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this._dockContainerItem});
			this.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "autohidableBar1";
			this.SelectedDockTab = 0;
			this.Size = new System.Drawing.Size(210, 242);
			this.Stretch = true;
			this.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.ThemeAware = false;
			this.TabIndex = 0;
			this.TabStop = false;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		private void InitializeComponent2()
		{
			this._dockContainerItem.DefaultFloatingSize = new System.Drawing.Size(210, 242);
			this.Text = Interact.Properties.Strings.ConferenceBarTitle;
		}

		/// <summary>
		/// Handlers go to the details panel, not to the bar, so clicks on the bar's own surface do
		/// not raise them.
		/// </summary>
		public event MouseEventHandler MouseClick
		{
			add
			{
				lock (ConferenceBarLock)
				{
					_detailsPanel.MouseClick += value;
				}
			}
			remove
			{
				lock (ConferenceBarLock)
				{
					_detailsPanel.MouseClick -= value;
				}
			}
		}

		public event MouseEventHandler MouseDoubleClick
		{
			add
			{
				lock (_conferenceBarLock)
				{
					_detailsPanel.MouseDoubleClick += value;
				}
			}
			remove
			{
				lock (_conferenceBarLock)
				{
					_detailsPanel.MouseDoubleClick -= value;
				}
			}
		}

		private object _conferenceBarLock = new object();

		public Phone.Phone Phone
		{
			get { return this._phone; }
			set
			{
				_phone = value;
				if (_phone != null)
					_phone.NewCall += OnNewCall;
			}
		}

		private void OnNewCall(object sender, Call call)
		{
			// Updates and endings both lead to a full rebuild, so an ended call's row vanishes on
			// its next event.
			call.OnCallUpdate += OnCallChanged;
			call.OnCallEnded += OnCallChanged;
		}

		private void OnCallChanged(object sender, Call call)
		{
			// Call events can arrive off the UI thread, and BeginInvoke needs a window handle, so
			// events raised before the handle exists are dropped.
			if (IsHandleCreated)
				BeginInvoke(new Action(ShowMembers));
		}

		/// <summary>
		/// Shows a line for each call in the conference; its menu acts on that call.
		/// </summary>
		private void ShowMembers()
		{
			// The rows are copied into a list first, because FindDisplays reads Controls lazily
			// and removing from it mid-enumeration would change the collection being walked.
			foreach (var display in new List<ConferenceCallDisplay>(FindDisplays()))
			{
				_dockContainer.Controls.Remove(display);
				display.Dispose();
			}
			// a member's menu offers Delete, which drops its call from the conference
			ContextMenu.MenuItems["cmiDelete"].Visible = true;
			// Example: with one ended call, one call with a null State and one live call in
			// conference state, exactly one row is added.
			foreach (Call call in _phone.Calls.Values)
			{
				if (!call.Ended && call.State != null && call.State.InConferenceState)
					_dockContainer.Controls.Add(new ConferenceCallDisplay(call) { ContextMenu = ContextMenu });
			}
		}

		private IEnumerable<ConferenceCallDisplay> FindDisplays()
		{
			// Only ConferenceCallDisplay children are yielded; other controls in the container
			// stay untouched.
			foreach (Control control in _dockContainer.Controls)
			{
				if (control is ConferenceCallDisplay)
					yield return (ConferenceCallDisplay)control;
			}
		}

		internal CallHistoryContextMenu ContextMenu
		{
			get { return this._contextMenu; }
			set { _contextMenu = value; }
		}

		private UI.Framework.Contacts.ContactControlProxy ContactControlProxy
		{
			get { return this._contactControlProxy; }
			set { _contactControlProxy = value; }
		}

		internal void OnContextMenuItemClick(object sender, EventArgs e)
		{
			if (sender is MenuItem)
			{
				var mi = sender as MenuItem;
				// The menu item's Tag must hold a CallCmdIndex, or this cast fails.
				ProcessCommand((Phone.CallCmdIndex)mi.Tag);
			}
		}
		
		private void ProcessCommand(Phone.CallCmdIndex command)
		{
			// SourceControl is the control the menu was opened on, which is a row when a row's
			// shared menu was used.
			var member = ContextMenu.SourceControl as ConferenceCallDisplay;
			if (member != null)
			{
				// a call of the conference: Delete drops it out of the conference
				if (command == CallCmdIndex.Delete)
					((Call)member.Tag).SendCommand(CallCmdIndex.Drop);
				// Any command other than Delete on a row is ignored.
				return;
			}
			// Outside a row, the command value is not used; the selected contact is handed to the
			// contact proxy instead.
			var cp = ContactControlProxy as UserContactControlProxy;
			cp.UserContactSelected(ContactGroup(cp), GetSelectedContactFromContactsControl(), null);
		}
	}
}
