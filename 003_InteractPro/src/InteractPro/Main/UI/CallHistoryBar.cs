/*
 * Docks a call history list in a branded bar and routes user actions on its entries to the shared
 * phone object. The constructor builds the context menu, then wires the history control's entry
 * events to handlers here and the search control's setting events straight to the history control.
 * Entry handlers resolve the entry from the sender control, ask CanDoWithHistoryEntry whether the
 * phone may act on it, then dial, run a call command or supervise. HistoryEntry holds the entry
 * picked by the last right-click or drop, so a later menu click acts on it. The list methods
 * forward changes to the history control, and add, delete and clear also reset the search button's
 * enabled state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Data;

using Fensatix.Interact.Res;
using Fensatix.Interact.Validation;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.UI.Framework.CallHistory;
using System.Runtime.InteropServices;
using Singletons;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// A bar that holds the call history list
	/// </summary>
	public partial class CallHistoryBar : BrandedBar
	{
		#region Constants

		/// <summary>
		/// Used both as the floating size in InitializeMembers and as the InitialSize override.
		/// </summary>
		private const int DEFAULT_WIDTH = 410;
		private const int DEFAULT_HEIGHT = 500;
		private const int MINIMUM_HEIGHT = 16;

		#endregion

		#region Construction / Destruction

		/// <summary>
		/// Constructor
		/// </summary>
		public CallHistoryBar()
		{
			// Designer setup runs first because every statement after it touches
			// panelDockContainerItem, CallHistoryCtrl or ctrlChangeSearch.
			DesignerInit();
			InitializeMembers();

			// Every menu item click goes to ContextMenuSubItemClick, which acts on HistoryEntry
			// rather than on the sender.
			this.ContextMenu = new CallHistoryMenu();
			this.ContextMenu.SubItemClick += new EventHandler(this.ContextMenuSubItemClick);
			this.ContextMenuBar = new ContextMenuBar();
			this.ContextMenuBar.Style = eDotNetBarStyle.StyleManagerControlled;

			int ndx = this.ContextMenuBar.Items.Add(this.ContextMenu);

			// Per-entry mouse events from the history control are handled by this bar, which owns
			// the phone decisions.
			CallHistoryCtrl.DoubleClickRequested += this.DoubleClickRequested;
			CallHistoryCtrl.ContextMenuRequested += this.ContextMenuRequested;
			CallHistoryCtrl.CallRequested += this.CallRequested;
			CallHistoryCtrl.CursorChangeRequested += this.EntryCursorRequested;

			CallHistoryCtrl.Shifted = true;

			CallHistoryCtrl.MouseDragDrop += CallHistoryBar_OnMouseDragDrop;
			// Search text, order, type and preference changes go directly to the history control;
			// only the refresh button comes back to this bar.
			ctrlChangeSearch.RefreshContactsClick += this.RefreshContactsClick;
			ctrlChangeSearch.SearchTextChanged += CallHistoryCtrl.ChangeSearchText;
			ctrlChangeSearch.DisplayOrderChanged += CallHistoryCtrl.ChangeDisplayOrder;
			ctrlChangeSearch.SearchTypeChanged += CallHistoryCtrl.ChangeSearchType;
			ctrlChangeSearch.SearchPrefChanged += CallHistoryCtrl.ChangeSearchPref;
			ctrlChangeSearch.UpdateSearchTypeChecks(SearchType.CompanyDirectory);
			ctrlChangeSearch.UpdateDisplayOrderChecks(DisplayOrder.FirstLast);
		}

		private void InitializeMembers()
		{
			this.panelDockContainerItem.DefaultFloatingSize = new Size(CallHistoryBar.DEFAULT_WIDTH, CallHistoryBar.DEFAULT_HEIGHT);
			this.Text = Resources.CallLogTitle;
			this.panelDockContainerItem.Text = Resources.CallLogTitle;
			this.panelDockContainerItem.Icon = Resources.CallLogIcon;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Fires when the Mouse Wheel is used in the History Panel
		/// </summary>
		public event EventHandler ActiveMouseWheel
		{
			// The accessor forwards to the history control, so handlers are stored there and
			// receive whatever sender that control passes.
			add { this.CallHistoryCtrl.ActiveMouseWheel += value; }
			remove { this.CallHistoryCtrl.ActiveMouseWheel -= value; }
		}

		/// <summary>
		/// Fires when the Search Type has been changed
		/// </summary>
		public event ChangedSearchTypeEventHandler SearchTypeChanged
		{
			add { this.CallHistoryCtrl.ChangedSearchType += value; }
			remove { this.CallHistoryCtrl.ChangedSearchType -= value; }
		}

		/// <summary>
		/// Fires when the Search Pref has been changed
		/// </summary>
		public event ChangedSearchPrefEventHandler SearchPrefChanged
		{
			add { this.CallHistoryCtrl.ChangedSearchPref += value; }
			remove { this.CallHistoryCtrl.ChangedSearchPref -= value; }
		}

		/// <summary>
		/// Fires when the Display Order has been changed
		/// </summary>
		public event ChangedDisplayOrderEventHandler DisplayOrderChanged
		{
			add { this.CallHistoryCtrl.ChangedDisplayOrder += value; }
			remove { this.CallHistoryCtrl.ChangedDisplayOrder -= value; }
		}

		/// <summary>
		/// Raised with the HistoriedCall of an entry, either from the context menu action or from
		/// the details dialog's AddContact.
		/// </summary>
		public event EventHandler<HistoriedCall> AddContactFromCallHistory;

		#endregion

		#region Properties
		Phone.Phone phone;
		/// <summary>
		/// get / set the phone object
		/// </summary>
		private Phone.Phone _phone
		{
			get { return phone; }
			set { phone = value; }
		}
		
		/// <summary>
		/// set the phone object
		/// </summary>
		public new Phone.Phone Phone
		{
			get { return this._phone; }
			set
			{
				// The history control gets the same phone instance. Handlers here dereference
				// Phone, so it must be set before entry events arrive.
				this._phone = value;
				this.CallHistoryCtrl.Phone = value;
			}
		}

		/// <summary>
		/// Defines actions based on mouse and keyboard interactions.
		/// </summary>
		public Data.KeyboardAndMouseConfigurationElement KeyboardAndMouseConfigurationElement
		{
			set
			{
				this.CallHistoryCtrl.KeyboardAndMouseConfigurationElement = value;
			}
		}
		
		CallHistoryMenu contextMenu;
		/// <summary>
		/// Sets the context menu to show for the selected history entry.
		/// </summary>
		new internal CallHistoryMenu ContextMenu
		{
			get { return this.contextMenu; }
			set { this.contextMenu = value; }
		}

		ContextMenuBar contextMenuBar;
		/// <summary>
		/// Context menu
		/// </summary>
		internal ContextMenuBar ContextMenuBar
		{
			get { return this.contextMenuBar;}
			set { this.contextMenuBar = value; }
		}

		/// <summary>
		/// Set by right-click and by drag-drop, and left in place afterwards; it is null when a
		/// right-click came from a sender that is not an entry control.
		/// </summary>
		CallHistoryEntry currentHistoryEntry;
		/// <summary>
		/// Remembers which history entry the context menu or drag and drop acts on.
		/// </summary>
		CallHistoryEntry HistoryEntry
		{
			get { return this.currentHistoryEntry; }
			set { this.currentHistoryEntry = value; }
		}

		/// <summary>
		/// Gets/sets the initial size for the window.
		/// </summary>
		protected override Size InitialSize
		{
			get { return new Size(CallHistoryBar.DEFAULT_WIDTH, CallHistoryBar.DEFAULT_HEIGHT); }
		}
		#endregion

		#region Methods

		#region Handlers

		/// <summary>
		/// Event handler for MouseDragDrop event
		/// </summary>
		/// <param name="sender">The history display</param>
		/// <param name="args">The drag and drop arguments</param>
		private void CallHistoryBar_OnMouseDragDrop(object sender, HistoryDisplayMgr.HistoryEntryDragDropEventArgs args)
		{
			// The drop target call is selected before the command runs. The command then uses the
			// dragged entry's number, not the target's.
			this.Phone.SelectCall(args.TargetCall);
			this.HistoryEntry = args.HistoryEntry;

			CallCmdIndex command = args.Command;
			if (command != CallCmdIndex.None)
			{
				TrackDroppedCommand(command);
				this.Phone.DoCommand(command, args.HistoryEntry.Call.Number, false);
			}
		}

		/// <summary>
		/// Only four commands record a usage event; any other dropped command, such as
		/// Subscribe_Whisper, records nothing.
		/// </summary>
		private static void TrackDroppedCommand(CallCmdIndex command)
		{
			switch (command)
			{
				case CallCmdIndex.Subscribe_Wink:
					UsageTracker.Instance.TrackEvent(EmbeddedStringTable.ReadString(1370201));
					break;
				case CallCmdIndex.Subscribe_Watch:
					UsageTracker.Instance.TrackEvent(EmbeddedStringTable.ReadString(1370270));
					break;
				case CallCmdIndex.RemInitialHold:
					UsageTracker.Instance.TrackEvent(EmbeddedStringTable.ReadString(1370345));
					break;
				case CallCmdIndex.ParkCall:
					UsageTracker.Instance.TrackEvent(EmbeddedStringTable.ReadString(1370422));
					break;
				default:
					break;
			}
		}

		private void EntryCursorRequested(object sender, EventArgs e)
		{
			// With no command selected the cursor goes back to the default. Otherwise it becomes a
			// hand only when the action is allowed, and is left unchanged when it is not.
			CallHistoryEntry historyEntry = GetHistoryEntry(sender);
			if (this.Phone.SelectedCommand == CallCmdIndex.None)
			{
				historyEntry.Cursor = this.DefaultCursor;
				return;
			}
			if (this.CanDoWithHistoryEntry(historyEntry))
			{
				historyEntry.Cursor = Cursors.Hand;
			}
		}

		/// <summary>
		/// Returns null when the sender is not a CallHistoryEntryControl, so callers that act on
		/// the entry check for null first.
		/// </summary>
		CallHistoryEntry GetHistoryEntry(object sender)
		{
			//  set CallHistoryEntry to null
			CallHistoryEntry entry = null;
			CallHistoryEntryControl entryControl = sender as CallHistoryEntryControl;
			if (null != entryControl)
			{
				entry = entryControl.Entry;
			}
			return entry;
		}

		/// <summary>
		/// Uses the phone's current active call and selected command.
		/// </summary>
		Boolean CanDoWithHistoryEntry(CallHistoryEntry activeEntry)
		{
			return this.CanDoWithHistoryEntry(activeEntry, this.Phone.ActiveCall, this.Phone.SelectedCommand);
		}

		/// <summary>
		/// With no ongoing active call, anything is allowed and the entry is not inspected.
		/// Otherwise the base answer is whether the entry's primary number can be dialed. When a
		/// command is selected and there is an active call, the answer is false unless call control
		/// is available, in which case ContactCallAvailability decides. Example: a call is ongoing
		/// and SelectedCommand is None, so the result is just CanDial(PrimaryNumber).
		/// </summary>
		Boolean CanDoWithHistoryEntry(CallHistoryEntry activeEntry, Call activeCall, CallCmdIndex desirCmdIndex)
		{
			if (!this.Phone.IsActiveCallOngoing)
			{
				return true;
			}
			Boolean result = this.Phone.CanDial(activeEntry.PrimaryNumber);
			//  We are not dealing with a null activeCall and the desirCmdIndex is not initial state.
			if (desirCmdIndex != CallCmdIndex.None && activeCall != null)
			{
				result = false;
				if (this.Phone.IsCallControlAvailable)
				{
					return new ContactCallAvailability(activeEntry, this.Phone, activeCall).CanPerformCommand(desirCmdIndex);
				}
			}
			return result;
		}

		public void CursorChangeRequest(object sender, Cursor e)
		{
			// Sets the cursor on both the bar and the history control so they show the same
			// cursor.
			this.Cursor = e;
			this.CallHistoryCtrl.Cursor = e;
		}

		private void ContextMenuRequested(object sender, MouseEventArgs e)
		{
			MouseButtons mouseButtons = e.Button;
			// Only a right button opens the menu; other buttons are ignored.
			if (mouseButtons == System.Windows.Forms.MouseButtons.Right)
			{
				this.HistoryEntry = GetHistoryEntry(sender);
				if (null != this.HistoryEntry)
				{
					// The menu receives the entry, the phone and the allowed flag, so it can fit
					// its items to what may be done now.
					this.ContextMenu.ShowForEntryAndPhone(this.HistoryEntry, this.Phone, this.CanDoWithHistoryEntry(this.HistoryEntry));
					Point desirLocation = e.Location;
					desirLocation.Offset(this.CallHistoryCtrl.Location);
					desirLocation.Offset(this.ParentItem.DisplayRectangle.Location);
					desirLocation.Offset(this.HistoryEntry.Location);
					// Attaches the prepared menu to the entry control that raised the request.
					this.ContextMenuBar.SetContextMenuEx(sender as Control, this.ContextMenu);
				}
			}
		}

		private void DoubleClickRequested(object sender, MouseEventArgs e)
		{
			MouseButtons mouseButtons = e.Button;
			if (mouseButtons == System.Windows.Forms.MouseButtons.Left)
			{
				// Dialing on double-click needs a left button, a command already selected on the
				// phone and an entry control as sender. It dials the primary number, whereas
				// CallRequested dials the call's own number.
				if (this.Phone.SelectedCommand != CallCmdIndex.None && sender is CallHistoryEntryControl)
				{
					CallHistoryEntry historyEntry = GetHistoryEntry(sender);
					if (this.CanDoWithHistoryEntry(historyEntry))
					{
						this.Phone.Dial(historyEntry.PrimaryNumber, false, null);
					}
				}
			}
		}

		private void CallRequested(object sender, MouseEventArgs e)
		{
			CallHistoryEntry historyEntry = GetHistoryEntry(sender);
			if (null != historyEntry)
			{
				if (this.CanDoWithHistoryEntry(historyEntry))
				{
					this.Phone.Dial(historyEntry.Call.Number, false, null);
				}
			}
		}

		private void ContextMenuSubItemClick(object sender, EventArgs e)
		{
			// What runs depends on the clicked item's Tag type: a CallCmdIndex runs a call command
			// and a string picks a named action. Nothing happens when no entry was remembered.
			if (sender is ButtonItem && null != this.HistoryEntry)
			{
				object tag = (sender as ButtonItem).Tag;
				if (tag is CallCmdIndex)
				{
					// Supervise commands bypass DoCommand and are not tracked. Example: a tag of
					// Subscribe_Whisper maps to WHISPER and calls Supervise, then returns.
					SuperviseMode mode = this.DetermineFromCommand((CallCmdIndex)tag);
					if (mode != SuperviseMode.NONE)
					{
						this.Phone.Supervise(this.HistoryEntry.Call.Number, false, mode);
						return;
					}
					this.Phone.DoCommand((CallCmdIndex)tag, this.HistoryEntry.Call.Number, false);
					UsageTracker.Instance.TrackEvent(EmbeddedStringTable.ReadString(1370477));
					return;
				}
				// String tags are compared in order with values from the embedded string table and
				// then with DetailsCommand; a string matching none of them does nothing.
				if (tag is string)
				{
					string action = (string)tag;
					if (action == EmbeddedStringTable.ReadString(1370530))
					{
						var handler = this.AddContactFromCallHistory;
						if (handler != null)
						{
							handler(this, this.HistoryEntry.Call);
						}
					}
					else if (action == EmbeddedStringTable.ReadString(1370557))
					{
						this.Phone.AddContact(this.HistoryEntry.Call.ContactInfo);
						UsageTracker.Instance.TrackEvent(EmbeddedStringTable.ReadString(1370614));
					}
					else if (action == EmbeddedStringTable.ReadString(1370580))
					{
						// Outlook contacts are reloaded and tracked only when the user confirms
						// the warning dialog.
						if (this.OutlookAccessible())
						{
							this.Phone.ReloadOutlookContacts();
							UsageTracker.Instance.TrackEvent(EmbeddedStringTable.ReadString(1370651));
						}
					}
					else if (action == CallHistoryMenu.DetailsCommand)
					{
						this.ShowCallHistoryDetails(this.HistoryEntry.Call);
						UsageTracker.Instance.TrackEvent(EmbeddedStringTable.ReadString(1370684));
					}
				}
			}
		}

		/// <summary>
		/// A null command, or any command other than the three subscribe commands, gives NONE,
		/// which sends the caller down the DoCommand path.
		/// </summary>
		private SuperviseMode DetermineFromCommand(CallCmdIndex? command)
		{
			if (command != null)
			{
				switch (command.Value)
				{
					case CallCmdIndex.Subscribe_Wink:
						return SuperviseMode.WINK;
					case CallCmdIndex.Subscribe_Whisper:
						return SuperviseMode.WHISPER;
					case CallCmdIndex.Subscribe_Watch:
						return SuperviseMode.WATCH;
					default:
						break;
				}
			}
			return SuperviseMode.NONE;
		}

		private bool OutlookAccessible()
		{
			// Shows a warn-and-continue message about an Outlook contact retrieval failure, owned
			// by the containing form, and returns true only on Yes. The message form is disposed
			// once it is answered.
			return this.InvokeIfRequired<bool>(delegate
			{
				StatusState statusState = new StatusState(Validation.State.OutlookDatabaseProblem, ErrorCode.RetrieveOutlookContactsFail);
				using (MessageForm messageForm = new MessageForm())
				{
					return DialogResult.Yes == messageForm.Display(MessageForm.DisplayType.WarnAndContinue, statusState, this.FindForm());
				}
			});
		}

		private void ShowCallHistoryDetails(HistoriedCall entry)
		{
			// BeginInvoke queues the modal dialog, so the menu click handler returns before the
			// dialog blocks. Forms shown with ShowDialog are not disposed when closed, hence the
			// explicit Dispose.
			this.BeginInvoke(new Action(() =>
			{
				CallHistoryDetailsForm tempForm = new CallHistoryDetailsForm(entry, this.Phone);
				// Two handlers are attached in this order: the first adds the contact on the
				// phone, the second raises AddContactFromCallHistory with the same call.
				tempForm.AddContact += (s, e) => this.Phone.AddContact(entry.ContactInfo);
				tempForm.AddContact += (s, e) =>
					{
						var handler = this.AddContactFromCallHistory;
						if (handler == null) return;
						handler(this, entry);
					};
				tempForm.ShowDialog(this.FindForm());
				tempForm.Dispose();
			}));
		}

		private void RefreshContactsClick(object sender, EventArgs e)
		{
			// Same confirmation as the reload menu action, but no usage event is tracked.
			if (this.OutlookAccessible())
			{
				this.Phone.ReloadOutlookContacts();
			}
		}

		[DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void mouse_event(int dwFlags, int dx, int dy, int cButtons, int dwExtraInfo);

		#endregion

		#region Begin CallHistoryCtrl Members

		/// <summary>
		/// CallHistory changed notification with list of all changes at once.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="list"></param>
		public void CallHistoryAdd(object sender, List<HistoriedCall> list)
		{
            // The search button is enabled only when the history control still has entries after
            // the add; delete does the same check.
            this.CallHistoryCtrl.AddHistoryEntries(list);
			this.ctrlChangeSearch.SetSearchBtnEnabled(this.CallHistoryCtrl.Entries.Count > 0);
		}
		
		public void CallHistoryUpdate(object sender, List<HistoriedCall> list)
		{
			// Updates existing entries in place; the entry count is treated as unchanged, so the
			// search button is left alone.
			this.CallHistoryCtrl.UpdateCallHistory(list);
		}
		
		public void CallHistoryDelete(object sender, List<HistoriedCall> list)
		{
			this.CallHistoryCtrl.DeleteHistoryEntries(list);
			this.ctrlChangeSearch.SetSearchBtnEnabled(this.CallHistoryCtrl.Entries.Count > 0);
		}

		public void UpdateContacts()
		{
			this.CallHistoryCtrl.UpdateContacts(this.Phone);
		}

		public void CallHistoryClear(object sender, EventArgs e)
		{
			ClearHistory();
		}

		/// <summary>
		/// Clears all call histories on this bar and sets it to the initial state
		/// </summary>
		public void ClearHistory()
		{
			// After removing everything the search button is disabled directly, with no count
			// check.
			this.CallHistoryCtrl.DeleteAllEntries();
			this.ctrlChangeSearch.SetSearchBtnEnabled(false);
		}

		/// <summary>
		/// Provide application information to this bar's Call History control for storage on layout close.
		/// Returns the current control's preference variables in a return table.  The sender is responsible
		/// for inserting table into an XML node and eventually a XML document.
		/// </summary>
		/// <returns>The display order and search settings for this tool</returns>
		public ToolPreference GetToolPreferences()
		{
			// The tool name comes from EnumHelpers.GetDescription for ToolName.CallHistory. Order,
			// search type and preference are read from the history control, not from the search
			// control.
			return new ToolPreference(
				Helpers.EnumHelpers.GetDescription(ToolName.CallHistory),
				this.CallHistoryCtrl.Order,
				this.CallHistoryCtrl.Search,
				this.CallHistoryCtrl.SearchPref);
		}

		/// <summary>
		/// Process application directive to update or set the preference variables to passed-in values.
		/// </summary>
		/// <param name="displayOrder">The passed-in Display Order</param>
		/// <param name="searchType">The passed-in Search Type</param>
		/// <param name="searchPref">The passed-in Search Preference</param>
		public void SetToolPreferences(DisplayOrder displayOrder, SearchType searchType, SearchPref searchPref)
		{
			// Only the search control's checks are set here. Whether the history control follows
			// depends on the change events wired in the constructor.
			ctrlChangeSearch.UpdateDisplayOrderChecks(displayOrder);
			ctrlChangeSearch.UpdateSearchTypeChecks(searchType);
			ctrlChangeSearch.UpdateSearchPrefChecks(searchPref);
		}

		#endregion End CallHistoryCtrl Members

		#endregion
	}
}
