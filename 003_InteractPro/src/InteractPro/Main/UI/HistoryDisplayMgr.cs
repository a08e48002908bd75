using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// The list of the call history bar: one <see cref="CallHistoryEntry"/> a call of the phone's call log,
	/// ordered and searched as the search bar asks, passing the clicks on an entry to the bar
	/// (call, double click, context menu) and the calls dropped on an entry as a call command.
	/// </summary>
	public class HistoryDisplayMgr : PanelEx, DropTargetContainerListManager
	{
		/// <summary>
		/// A current call dropped on a history entry: the command to do with the entry's number.
		/// </summary>
		public class HistoryEntryDragDropEventArgs : EventArgs
		{
			public HistoryEntryDragDropEventArgs(Call targetCall, CallHistoryEntry historyEntry, CallCmdIndex command)
			{
				TargetCall = targetCall;
				HistoryEntry = historyEntry;
				Command = command;
			}

			public Call TargetCall { get; private set; }
			public CallHistoryEntry HistoryEntry { get; private set; }
			public CallCmdIndex Command { get; private set; }
		}

		public delegate void HistoryEntryDragDropHandler(object sender, HistoryEntryDragDropEventArgs args);

		private readonly List<CallHistoryEntry> entries = new List<CallHistoryEntry>();
		private readonly List<CallHistoryEntry> shownEntries = new List<CallHistoryEntry>();
		private readonly DropTargetHelper dropTargetHelper;
		private string searchText = string.Empty;
		private DisplayOrder order = DisplayOrder.DateTime;
		private SearchType search = SearchType.All;
		private SearchPref searchPref = SearchPref.Contains;
		private Phone.Phone phone;

		public event EventHandler ActiveMouseWheel;
		public event ChangedSearchTypeEventHandler ChangedSearchType;
		public event ChangedSearchPrefEventHandler ChangedSearchPref;
		public event ChangedDisplayOrderEventHandler ChangedDisplayOrder;
		/// <summary>An entry asks to dial its number (shift and click while <see cref="Shifted"/>).</summary>
		public event MouseEventHandler CallRequested;
		public event MouseEventHandler ContextMenuRequested;
		public event MouseEventHandler DoubleClickRequested;
		/// <summary>The mouse entered an entry: the bar sets its cursor.</summary>
		public event EventHandler CursorChangeRequested;
		public event HistoryEntryDragDropHandler MouseDragDrop;

		public HistoryDisplayMgr()
		{
			Name = "HistoryDisplayMgr";
			AutoScroll = true;
			AllowDrop = true;
			dropTargetHelper = new DropTargetHelper(this);
		}

		/// <summary>A click with the shift key held dials the entry's number.</summary>
		public bool Shifted { get; set; }

		public Phone.Phone Phone
		{
			get { return phone; }
			set
			{
				phone = value;
				dropTargetHelper.Phone = value;
			}
		}

		public KeyboardAndMouseConfigurationElement KeyboardAndMouseConfigurationElement
		{
			set { dropTargetHelper.KeyboardAndMouseConfigurationElement = value; }
		}

		/// <summary>Every entry of the call log, shown or not.</summary>
		public List<CallHistoryEntry> Entries
		{
			get { return entries; }
		}

		public DisplayOrder Order
		{
			get { return order; }
		}

		public SearchType Search
		{
			get { return search; }
		}

		public SearchPref SearchPref
		{
			get { return searchPref; }
		}

		#region Call log changes

		public void AddHistoryEntries(List<HistoriedCall> calls)
		{
			foreach (HistoriedCall call in calls)
			{
				if (FindEntry(call) != null)
				{
					continue;
				}
				var entry = new CallHistoryEntry(call);
				entry.MouseClick += OnEntryMouseClick;
				entry.MouseEnter += OnEntryMouseEnter;
				entries.Add(entry);
			}
			RefreshDisplay();
		}

		/// <summary>
		/// Updates the entries of the calls; calls the list lacks (the phone's log, sent as a refresh) are added.
		/// </summary>
		public void UpdateCallHistory(List<HistoriedCall> calls)
		{
			foreach (HistoriedCall call in calls)
			{
				FindEntry(call)?.UpdateCall(call);
			}
			AddHistoryEntries(calls);
		}

		public void DeleteHistoryEntries(List<HistoriedCall> calls)
		{
			foreach (HistoriedCall call in calls)
			{
				CallHistoryEntry entry = FindEntry(call);
				if (entry != null)
				{
					RemoveEntry(entry);
				}
			}
			RefreshDisplay();
		}

		public void DeleteAllEntries()
		{
			entries.ToList().ForEach(RemoveEntry);
			RefreshDisplay();
		}

		/// <summary>
		/// Looks the callers of the log up again in the contacts (the contacts changed).
		/// </summary>
		public void UpdateContacts(Phone.Phone contactsPhone)
		{
			if (contactsPhone == null)
			{
				return;
			}

			// the look-up waits while the contacts reload, so it runs off the UI thread, once more for changes meanwhile
			if (System.Threading.Interlocked.Increment(ref contactLookups) > 1)
			{
				return;
			}
			Threading.ThreadPoolWrapper.QueueUserWorkItem(state =>
			{
				do
				{
					List<HistoriedCall> calls = this.InvokeIfRequired(() => entries.Select(entry => entry.Call).ToList());
					contactsPhone.ContactInfoUpdate(calls, updated => this.BeginInvokeIfRequired(() => UpdateCallHistory(updated)));
				}
				while (System.Threading.Interlocked.Exchange(ref contactLookups, 1) > 1 || System.Threading.Interlocked.Decrement(ref contactLookups) > 0);
			}, nameof(UpdateContacts));
		}

		private int contactLookups;

		private CallHistoryEntry FindEntry(HistoriedCall call)
		{
			return entries.FirstOrDefault(entry => entry.Call.UniqueID == call.UniqueID);
		}

		private void RemoveEntry(CallHistoryEntry entry)
		{
			entry.MouseClick -= OnEntryMouseClick;
			entry.MouseEnter -= OnEntryMouseEnter;
			entries.Remove(entry);
			if (entry.HasControl())
			{
				Controls.Remove(entry.GetControl());
			}
			entry.DisposeControl();
			shownEntries.Remove(entry);
		}

		#endregion

		#region Search and order

		public void ChangeSearchText(object sender, string text)
		{
			searchText = text ?? string.Empty;
			RefreshDisplay();
		}

		public void ChangeDisplayOrder(object sender, DisplayOrder displayOrder)
		{
			order = displayOrder;
			RefreshDisplay();
			ChangedDisplayOrder?.Invoke(this, displayOrder);
		}

		public void ChangeSearchType(object sender, SearchType searchType)
		{
			search = searchType;
			RefreshDisplay();
			ChangedSearchType?.Invoke(this, searchType);
		}

		public void ChangeSearchPref(object sender, SearchPref pref)
		{
			searchPref = pref;
			RefreshDisplay();
			ChangedSearchPref?.Invoke(this, pref);
		}

		private IEnumerable<string> SearchedTexts(HistoriedCall call)
		{
			switch (search)
			{
				case SearchType.FullName:
				case SearchType.FirstName:
				case SearchType.LastName:
				case SearchType.CompanyName:
					return new[] { call.CallerName, call.CIDName };
				case SearchType.Number:
					return new[] { call.Number, call.CIDNum };
				case SearchType.DateTime:
					return new[] { call.CallStartTime.ToString(CultureInfo.CurrentCulture) };
				default:
					return new[] { call.CallerName, call.CIDName, call.Number, call.CIDNum };
			}
		}

		private bool Matches(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			return searchPref == SearchPref.StartsWith
				? text.StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase)
				: text.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0;
		}

		private IEnumerable<CallHistoryEntry> Ordered(IEnumerable<CallHistoryEntry> list)
		{
			switch (order)
			{
				case DisplayOrder.FullName:
				case DisplayOrder.FirstName:
				case DisplayOrder.LastName:
				case DisplayOrder.CompanyName:
				case DisplayOrder.SortedAlpha:
				case DisplayOrder.GroupsSortedAlphaPersonsSortedAlpha:
				case DisplayOrder.CompanySortedAlphaCompanySortedAlpha:
				case DisplayOrder.CompanySortedAlphaPersonsSortedAlpha:
					return list.OrderBy(entry => entry.Call.CallerDisplay ?? string.Empty, StringComparer.CurrentCultureIgnoreCase);
				case DisplayOrder.Number:
					return list.OrderBy(entry => entry.Call.Number ?? string.Empty, StringComparer.Ordinal);
				default:
					return list.OrderByDescending(entry => entry.Call.CallStartTime);
			}
		}

		#endregion

		#region Layout

		private void RefreshDisplay()
		{
			this.InvokeIfRequired(() =>
			{
				List<CallHistoryEntry> visible = Ordered(entries.Where(entry => searchText.Length == 0 || SearchedTexts(entry.Call).Any(Matches))).ToList();

				SuspendLayout();
				foreach (CallHistoryEntry hidden in shownEntries.Except(visible).ToList())
				{
					if (hidden.HasControl())
					{
						Controls.Remove(hidden.GetControl());
					}
					hidden.DisposeControl();
				}

				int top = AutoScrollPosition.Y;
				foreach (CallHistoryEntry entry in visible)
				{
					entry.ActualTop = top;
					Control control = entry.GetControl();
					control.Width = ClientSize.Width;
					if (!Controls.Contains(control))
					{
						Controls.Add(control);
					}
					if (searchText.Length == 0)
					{
						entry.ClearSearchMatches();
					}
					else
					{
						entry.HighlightSearchMatches(SearchedTexts(entry.Call).Where(Matches)
							.Select(text => new SearchResultInfo(text, new[] { searchText })).ToList());
					}
					top += control.Height;
				}
				ResumeLayout(true);

				shownEntries.Clear();
				shownEntries.AddRange(visible);
			});
		}

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			foreach (Control control in Controls)
			{
				control.Width = ClientSize.Width;
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			ActiveMouseWheel?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region Entry mouse events

		private void OnEntryMouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				ContextMenuRequested?.Invoke(sender, e);
			}
			else if (e.Button == MouseButtons.Left && e.Clicks > 1)
			{
				DoubleClickRequested?.Invoke(sender, e);
			}
			else if (e.Button == MouseButtons.Left && Shifted && (ModifierKeys & Keys.Shift) == Keys.Shift)
			{
				CallRequested?.Invoke(sender, e);
			}
		}

		private void OnEntryMouseEnter(object sender, EventArgs e)
		{
			CursorChangeRequested?.Invoke(sender, e);
		}

		#endregion

		#region Drag and drop of current calls

		public IEnumerable<DropTargetContainer> GetDropTargetContainers()
		{
			return shownEntries;
		}

		public void UpdateList()
		{
			RefreshDisplay();
		}

		private CallHistoryEntry EntryAt(DragEventArgs e)
		{
			Control control = GetChildAtPoint(PointToClient(new System.Drawing.Point(e.X, e.Y)));
			return shownEntries.FirstOrDefault(entry => entry.HasControl() && entry.GetControl() == control);
		}

		private static Call DraggedCall(DragEventArgs e)
		{
			return (e.Data?.GetData(typeof(FrameworkCallEntryControl)) as FrameworkCallEntryControl)?.Call;
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			CallHistoryEntry entry = DraggedCall(drgevent) == null ? null : EntryAt(drgevent);
			drgevent.Effect = entry == null ? DragDropEffects.None : DragDropEffects.Copy;
			if (entry != null)
			{
				dropTargetHelper.UpdateOverTarget(drgevent, entry);
			}
			base.OnDragOver(drgevent);
		}

		protected override void OnDragLeave(EventArgs e)
		{
			dropTargetHelper.DoDragLeave();
			base.OnDragLeave(e);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			Call call = DraggedCall(drgevent);
			CallHistoryEntry entry = EntryAt(drgevent);
			if (call != null && entry != null)
			{
				MouseDragDrop?.Invoke(this, new HistoryEntryDragDropEventArgs(call, entry, dropTargetHelper.GetDragDropCallCommand(entry)));
			}
			dropTargetHelper.EndDragDrop();
			base.OnDragDrop(drgevent);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				dropTargetHelper.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
