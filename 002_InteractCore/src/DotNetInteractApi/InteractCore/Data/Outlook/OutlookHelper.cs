/*
 * Connects the application's contact and calendar sync to Outlook. It finds contact folders, turns
 * contact items that have phone numbers into PersonalContactData, reads upcoming appointments and
 * re-raises Outlook changes as its own events. Folder monitors, rebuilt whenever OutlookAppMonitor
 * reports a new app, send contact adds and modifications into two queues, and each queue is
 * drained by its own triggered worker thread. Deletions and appointment changes are forwarded at
 * once. Most Outlook work is wrapped in ActivityStarted/ActivityEnded. A shared lock and disposed
 * flag let Dispose stop scans between items, and one counter throttles Outlook calls on every
 * path.
 */
using System.Collections.Concurrent;

namespace Fensatix.Interact.Data.Outlook
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using Fensatix.Interact.Data.Contacts;
	using Fensatix.Interact.Logic.Sync.DataClasses;
	using Fensatix.Interact.Threading;
	using Fensatix.Interact.UI;
	using Fensatix.Utility;
	using App;
	using OutlookAccess;
	using Trace = Fensatix.Utility.Trace;

	public partial class OutlookHelper
	{
		/// <summary>
		/// Holds the store id, entry id and full path copied from a folder. As a struct with
		/// default equality, two pairs are equal only when all three strings match, which is what
		/// the Contains and Distinct calls in this class rely on.
		/// </summary>
		public struct EntryStorePair
		{
			private readonly string _storeId;
			private readonly string _entryId;
			private readonly string _path;

			/// <summary>
			/// Only the three strings are copied; the folder object is not kept, so the pair can
			/// outlive the folder's disposal.
			/// </summary>
			public EntryStorePair(BelletorOutlookFolder folder)
			{
				_storeId = folder.StoreID;
				_entryId = folder.EntryID;
				_path = folder.FullFolderPath;
			}

			public string StoreId
			{
				get { return _storeId; }
			}

			public string EntryId
			{
				get { return _entryId; }
			}

			public string Path
			{
				get { return _path; }
			}
		}

		/// <summary>
		/// Subscribes to the OutlookAppMonitor singleton's lifecycle events and creates the two
		/// worker threads. No monitor is built here: monitors come from NewAppCreated or from the
		/// lazy ContactsMonitor and AppointmentMonitor getters. Dispose undoes these subscriptions.
		/// </summary>
		public OutlookHelper()
		{
			_outlookDisposeLockObject = new object();
			_accessError = false;
			_contactAddUpdateQueue = new ConcurrentDictionary<string, BelletorOutlookContactItem>();
			_contactsModifiedEntryIdQueue = new ConcurrentQueue<BelletorOutlookContactItem>();
			OutlookAppMonitor.Instance.NewAppCreated += Instance_NewAppCreated;

			OutlookAppMonitor.Instance.AppDisposed += Instance_AppDisposed;
			OutlookAppMonitor.Instance.AppRestarted += Instance_AppRestarted;
			_contactAddUpdateThread = new SingleMindedTriggeredExecutionThread(ContactAddUpdateMethod, "ContactAddUpdateThread");
			_contactModifiedIdThread = new SingleMindedTriggeredExecutionThread(ContactModifiedIdMethod, "ContactModifiedIdThread");
		}

		#region Contact events
		/// <summary>
		/// Raised for each contact found by a folder scan and for each contact added later through
		/// the add/update queue.
		/// </summary>
		private EventHandler<EventArgs<PersonalContactData>> _contactAdded;
		public event EventHandler<EventArgs<PersonalContactData>> ContactAdded
		{
			// Lock-free add: read the current delegate, build the combined one, and publish it
			// only if the field still holds what was read; otherwise another thread changed it in
			// between, so retry. All events in this region use this same pattern.
			add
			{
				EventHandler<EventArgs<PersonalContactData>> originalValue;
				EventHandler<EventArgs<PersonalContactData>> assumedValue;
				do
				{
					originalValue = _contactAdded;
					var newValue = (EventHandler<EventArgs<PersonalContactData>>)Delegate.Combine(originalValue, value);
					// CompareExchange returns the value it found in the field. newValue was stored
					// only when that value equals originalValue, which is what the loop condition
					// tests.
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _contactAdded, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
			remove
			{
				EventHandler<EventArgs<PersonalContactData>> originalValue;
				EventHandler<EventArgs<PersonalContactData>> assumedValue;
				do
				{
					originalValue = _contactAdded;
					// Removing a handler that was never added returns the same delegate, so the
					// exchange succeeds and the loop ends after one pass.
					var newValue = (EventHandler<EventArgs<PersonalContactData>>)Delegate.Remove(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _contactAdded, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
		}
		/// <summary>
		/// Raised by ContactModifiedIdMethod with the re-read contact when it still has phone
		/// numbers.
		/// </summary>
		private EventHandler<EventArgs<PersonalContactData>> _contactModified;
		public event EventHandler<EventArgs<PersonalContactData>> ContactModified
		{
			add
			{
				EventHandler<EventArgs<PersonalContactData>> originalValue;
				EventHandler<EventArgs<PersonalContactData>> assumedValue;
				do
				{
					originalValue = _contactModified;
					var newValue = (EventHandler<EventArgs<PersonalContactData>>)Delegate.Combine(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _contactModified, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
			remove
			{
				EventHandler<EventArgs<PersonalContactData>> originalValue;
				EventHandler<EventArgs<PersonalContactData>> assumedValue;
				do
				{
					originalValue = _contactModified;
					var newValue = (EventHandler<EventArgs<PersonalContactData>>)Delegate.Remove(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _contactModified, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
		}
		/// <summary>
		/// Carries no contact data. It is raised for monitor deletions, and also when a modified
		/// contact can no longer be converted (no phone numbers or a conversion error).
		/// </summary>
		private EventHandler _contactDeleted;
		public event EventHandler ContactDeleted
		{
			add
			{
				EventHandler originalValue;
				EventHandler assumedValue;
				do
				{
					originalValue = _contactDeleted;
					var newValue = (EventHandler)Delegate.Combine(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _contactDeleted, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
			remove
			{
				EventHandler originalValue;
				EventHandler assumedValue;
				do
				{
					originalValue = _contactDeleted;
					var newValue = (EventHandler)Delegate.Remove(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _contactDeleted, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
		}

		/// <summary>
		/// Raised for any add, modify or delete in a hooked calendar folder. Subscribers get no
		/// item and must re-read with GetNextAppointmentsList.
		/// </summary>
		private EventHandler _appointmentsChanged;
		public event EventHandler AppointmentsChanged
		{
			add
			{
				EventHandler originalValue;
				EventHandler assumedValue;
				do
				{
					originalValue = _appointmentsChanged;
					var newValue = (EventHandler)Delegate.Combine(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _appointmentsChanged, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
			remove
			{
				EventHandler originalValue;
				EventHandler assumedValue;
				do
				{
					originalValue = _appointmentsChanged;
					var newValue = (EventHandler)Delegate.Remove(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _appointmentsChanged, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
		}

		/// <summary>
		/// ActivityStarted and ActivityEnded bracket each unit of Outlook work. Every raise of
		/// ActivityStarted is paired with ActivityEnded in a finally block.
		/// </summary>
		private EventHandler _activityStarted;
		public event EventHandler ActivityStarted
		{
			add
			{
				EventHandler originalValue;
				EventHandler assumedValue;
				do
				{
					originalValue = _activityStarted;
					var newValue = (EventHandler)Delegate.Combine(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _activityStarted, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
			remove
			{
				EventHandler originalValue;
				EventHandler assumedValue;
				do
				{
					originalValue = _activityStarted;
					var newValue = (EventHandler)Delegate.Remove(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _activityStarted, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
		}
		private EventHandler _activityEnded;
		public event EventHandler ActivityEnded
		{
			add
			{
				EventHandler originalValue;
				EventHandler assumedValue;
				do
				{
					originalValue = _activityEnded;
					var newValue = (EventHandler)Delegate.Combine(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _activityEnded, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
			remove
			{
				EventHandler originalValue;
				EventHandler assumedValue;
				do
				{
					originalValue = _activityEnded;
					var newValue = (EventHandler)Delegate.Remove(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _activityEnded, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
		}

		/// <summary>
		/// Re-raised from OutlookAppMonitor.AppRestarted through Instance_AppRestarted.
		/// </summary>
		private System.EventHandler _outlookAppRestarted;
		public event System.EventHandler OutlookAppRestarted
		{
			add
			{
				System.EventHandler originalValue;
				System.EventHandler assumedValue;
				do
				{
					originalValue = _outlookAppRestarted;
					var newValue = (System.EventHandler)Delegate.Combine(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _outlookAppRestarted, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
			remove
			{
				System.EventHandler originalValue;
				System.EventHandler assumedValue;
				do
				{
					originalValue = _outlookAppRestarted;
					var newValue = (System.EventHandler)Delegate.Remove(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _outlookAppRestarted, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
		}

		/// <summary>
		/// Raised only by the AccessError setter, and only when the flag actually changes.
		/// </summary>
		private System.EventHandler _outlookAccessErrorStatusChanged;
		public event System.EventHandler OutlookAccessErrorStatusChanged
		{
			add
			{
				System.EventHandler originalValue;
				System.EventHandler assumedValue;
				do
				{
					originalValue = _outlookAccessErrorStatusChanged;
					var newValue = (System.EventHandler)Delegate.Combine(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _outlookAccessErrorStatusChanged, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
			remove
			{
				System.EventHandler originalValue;
				System.EventHandler assumedValue;
				do
				{
					originalValue = _outlookAccessErrorStatusChanged;
					var newValue = (System.EventHandler)Delegate.Remove(originalValue, value);
					assumedValue = System.Threading.Interlocked.CompareExchange(ref _outlookAccessErrorStatusChanged, newValue, originalValue);
				}
				while (assumedValue != originalValue);
			}
		}
		#endregion
		/// <summary>
		/// Modulus for DelayEvery10Calls: every 10th call sleeps ThreadProgressSleepCount
		/// milliseconds.
		/// </summary>
		private const int AddressBookDelayCursorTimer = 10;
		/// <summary>
		/// With 20 attempts spaced 5000 ms apart, GetNextAppointmentsList can sleep for up to 19 ×
		/// 5 s = 95 s before giving up, not counting the Outlook work itself.
		/// </summary>
		private const int OutlookAppRetryDelayMilliseconds = 5000;

		private const int OutlookAppRetryAttempts = 20;

		/// <summary>
		/// Used as a millisecond value in Thread.Sleep, despite the name.
		/// </summary>
		private const int ThreadProgressSleepCount = 50;

		#region Contacts Configuration

		/// <summary>
		/// Static, so the MAPI delay in CheckMapi is spent once for the whole process, not once per
		/// OutlookHelper instance.
		/// </summary>
		private static bool _checkedMapi;

		/// <summary>
		/// Replaced by CreateContactsMonitor and set to null by TearDownContactsMonitor.
		/// </summary>
		private OutlookFolderMonitor<BelletorOutlookContactItem> _contactsMonitor;
		private ContactsConfigElement _contactsConfigElement;
		/// <summary>
		/// The setter is public and the getter private. Its only reader here is
		/// OutlookSyncDelaySeconds.
		/// </summary>
		public ContactsConfigElement ContactsConfigElement
		{
			private get { return _contactsConfigElement; }
			set { _contactsConfigElement = value; }
		}

		/// <summary>
		/// Gets the contacts monitor. Creates one if one does not exist.
		/// </summary>
		/// <value>The contacts monitor.</value>
		private OutlookFolderMonitor<BelletorOutlookContactItem> ContactsMonitor
		{
			// Builds a monitor on first use, which opens a persistent Outlook app through
			// OutlookAppMonitor.
			get
			{
				if (_contactsMonitor == null)
				{
					CreateContactsMonitor();
				}
				return _contactsMonitor;
			}
		}

		/// <summary>
		/// Call counter for DelayEvery10Calls, shared by all scans and both worker threads and
		/// never reset.
		/// </summary>
		private int _contactItemCount;
		private bool _disposed;
		/// <summary>
		/// Taken by Dispose and by the per-item steps of ProcessPersonalContacts and
		/// GetNextAppointmentsList, so disposal happens between items rather than in the middle of
		/// one.
		/// </summary>
		private readonly object _outlookDisposeLockObject;
		private OutlookFolderMonitor<BelletorOutlookAppointmentItem> _appointmentMonitor;
		private bool _accessError;
		private readonly SingleMindedTriggeredExecutionThread _contactAddUpdateThread;
		/// <summary>
		/// Keyed by EntryID, so several adds of one item before the worker runs collapse into a
		/// single entry. Each value holds its own added reference, which the worker disposes.
		/// </summary>
		private readonly ConcurrentDictionary<string, BelletorOutlookContactItem> _contactAddUpdateQueue;
		private readonly SingleMindedTriggeredExecutionThread _contactModifiedIdThread;
		/// <summary>
		/// FIFO and not deduplicated: each modification notification enqueues its own referenced
		/// item.
		/// </summary>
		private readonly ConcurrentQueue<BelletorOutlookContactItem> _contactsModifiedEntryIdQueue;

		/// <summary>
		/// Gets the number of seconds to the delay synchronization with Outlook.
		/// </summary>
		/// <value>The delay time in seconds.</value>
		private int OutlookSyncDelaySeconds
		{
			// Without a config element, it logs an error and uses 5 seconds.
			get
			{
				if (ContactsConfigElement != null)
					return ContactsConfigElement.OutlookSyncDelaySeconds;

				Trace.Instance.TraceError("ContactsConfigElement is null.");
				return 5;
			}
		}

		/// <summary>
		/// Gets the appointment monitor.  Creates one if one does not exist
		/// </summary>
		/// <value>The appointment monitor.</value>
		private OutlookFolderMonitor<BelletorOutlookAppointmentItem> AppointmentMonitor
		{
			// Builds a monitor on first use; GetNextAppointmentsList hooks the calendar folder
			// through this getter.
			get
			{
				if (_appointmentMonitor == null)
				{
					CreateAppointmentMonitor();
				}
				return _appointmentMonitor;
			}
		}
		#endregion

		public bool AccessError
		{
			get
			{
				return _accessError;
			}
			// Setting the current value again does nothing, so the status event fires only on a
			// true-to-false or false-to-true change.
			private set
			{
				if (_accessError == value)
				{
					return;
				}
				_accessError = value;
				_outlookAccessErrorStatusChanged?.Invoke(this, EventArgs.Empty);
			}
		}


		/// <summary>
		/// Rebuilds both monitors against the new app. After Dispose this is skipped so no new
		/// monitors are created.
		/// </summary>
		private void Instance_NewAppCreated(object sender, EventArgs e)
		{
			if (_disposed)
				return;

			CreateContactsMonitor();
			CreateAppointmentMonitor();
		}

		#region ContactsMonitor

		/// <summary>
		/// The old monitor is torn down first so its handlers are removed and it is disposed.
		/// Otherwise both the old and the new monitor would raise events into this class.
		/// </summary>
		private void CreateContactsMonitor()
		{
			TearDownContactsMonitor();

			_contactsMonitor = new OutlookFolderMonitor<BelletorOutlookContactItem>(OutlookAppMonitor.Instance.GetPersistentOutlookApp());
			_contactsMonitor.ItemAdded += ContactsMonitorItemAdded;
			_contactsMonitor.ItemModified += ContactsMonitorItemModified;
			_contactsMonitor.ItemDeleted += ContactsMonitorItemDeleted;
		}

		/// <summary>
		/// Returns early when no monitor exists, so it may be called any number of times.
		/// </summary>
		private void TearDownContactsMonitor()
		{
			if (_contactsMonitor == null)
			{
				return;
			}
			_contactsMonitor.ItemAdded -= ContactsMonitorItemAdded;
			_contactsMonitor.ItemModified -= ContactsMonitorItemModified;
			_contactsMonitor.ItemDeleted -= ContactsMonitorItemDeleted;
			_contactsMonitor.Dispose();
			_contactsMonitor = null;
		}
		#endregion

		#region AppointmentMonitor
		/// <summary>
		/// Same replace-then-hook sequence as CreateContactsMonitor, for the calendar monitor.
		/// </summary>
		private void CreateAppointmentMonitor()
		{
			TearDownAppointmentMonitor();

			_appointmentMonitor = new OutlookFolderMonitor<BelletorOutlookAppointmentItem>(OutlookAppMonitor.Instance.GetPersistentOutlookApp());
			_appointmentMonitor.ItemAdded += AppointmentMonitor_ItemAdded;
			_appointmentMonitor.ItemModified += AppointmentMonitor_ItemModified;
			_appointmentMonitor.ItemDeleted += AppointmentMonitor_ItemDeleted;
		}

		private void TearDownAppointmentMonitor()
		{
			if (_appointmentMonitor == null)
			{
				return;
			}
			_appointmentMonitor.ItemAdded -= AppointmentMonitor_ItemAdded;
			_appointmentMonitor.ItemModified -= AppointmentMonitor_ItemModified;
			_appointmentMonitor.ItemDeleted -= AppointmentMonitor_ItemDeleted;
			_appointmentMonitor.Dispose();
			_appointmentMonitor = null;
		}
		#endregion

		/// <summary>
		/// Instance_s the outlook app restarted.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void Instance_AppRestarted(object sender, EventArgs e)
		{
			// The delegate is copied to a local before the null check, so a concurrent unsubscribe
			// cannot null it between the check and the call.
			var originalValue = _outlookAppRestarted;
			if (originalValue == null)
			{
				return;
			}

			originalValue(this, EventArgs.Empty);
		}
		/// <summary>
		/// Instance_s the app disposed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void Instance_AppDisposed(object sender, EventArgs e)
		{
			// Only the contacts monitor is torn down here. The appointment monitor stays until
			// NewAppCreated or Dispose replaces it.
			TearDownContactsMonitor();
		}

		/// <summary>
		/// Handles the ItemAdded event of the _contactsMonitor control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs{BelletorOutlookContactItem}"/> instance containing the event data.</param>
		private void ContactsMonitorItemAdded(object sender, EventArgs<BelletorOutlookContactItem> e)
		{
			try
			{
				// The event's item is referenced again with AddReference because the queued entry
				// outlives this handler. If TryAdd fails, the EntryID is already pending, so the
				// extra reference is disposed and no new trigger is needed.
				var newContact = e.Value.AddReference();
				var key = newContact.EntryID;
				if (_contactAddUpdateQueue.TryAdd(key, newContact))
				{
					// Trigger the execution if this is the first time seeing this entry
					_contactAddUpdateThread.TriggerExecution();
				}
				else
				{
					newContact.Dispose();
				}
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceError(ex);
			}
		}

		/// <summary>
		/// Handles the ItemModified event of the _contactsMonitor control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs{BelletorOutlookContactItem}"/> instance containing the event data.</param>
		private void ContactsMonitorItemModified(object sender, EventArgs<BelletorOutlookContactItem> e)
		{
			try
			{
				// A modification is dropped while the same EntryID still waits in the add/update
				// queue, because the add will read the item's current state anyway.
				var id = e.Value.EntryID;
				if (_contactAddUpdateQueue.ContainsKey(id))
				{
					// Don't add a modified entry if it hasn't been added yet, since the reference will constantly be refreshed
					// and therefore keep that entry in the queue causing the Outlook scan to get stuck in an endless loop.
					return;
				}
				// Each enqueue takes its own reference, which ContactModifiedIdMethod disposes
				// after conversion.
				_contactsModifiedEntryIdQueue.Enqueue(e.Value.AddReference());

				_contactModifiedIdThread.TriggerExecution();
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceError(ex);
			}
		}

		private void ContactAddUpdateMethod()
		{
			// Runs on the add/update worker after TriggerExecution and drains entries in no set
			// order until a TryRemove fails. Entries stay in the dictionary until removed here,
			// which is what ContactsMonitorItemModified checks against.
			while (true)
			{
				// grab the next available BelletorOutlookContactItem.  We don't really care if we're trying to read the first one twice.
				if (!_contactAddUpdateQueue.TryRemove(_contactAddUpdateQueue.Keys.FirstOrDefault() ?? String.Empty, out var awo))
				{
					break;
				}
				
				DelayEvery10Calls();

				try
				{
					// The continue statements below leave through the finally block, so
					// ActivityEnded is still raised for items that produce no event.
					_activityStarted?.Invoke(this, EventArgs.Empty);

					var c = CreatePersonalContactDataFromContactItem(awo);

					Trace.Instance.TraceVerbose($"Queued add/update entries remaining = {_contactAddUpdateQueue.Count}");

					// The Outlook reference is released before handlers run. Subscribers only
					// receive the converted PersonalContactData.
					awo.Dispose();

					// Null means no phone numbers or a failed conversion. Such adds are dropped
					// without any event.
					if (c == null)
					{
						continue;
					}

					var originalValue = _contactAdded;
					if (originalValue == null)
					{
						continue;
					}
					originalValue(this, new EventArgs<PersonalContactData>(c));
				}
				finally
				{
					_activityEnded?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Drains the modified queue in arrival order. Unlike the add path, a failed conversion
		/// here is reported as ContactDeleted.
		/// </summary>
		private void ContactModifiedIdMethod()
		{
			while (true)
			{
				BelletorOutlookContactItem awo;
				if (!_contactsModifiedEntryIdQueue.TryDequeue(out awo))
				{
					break;
				}
				DelayEvery10Calls();

				try
				{
					_activityStarted?.Invoke(this, EventArgs.Empty);

					var c = CreatePersonalContactDataFromContactItem(awo);
					Trace.Instance.TraceVerbose($"Queued modified entries remaining = {_contactsModifiedEntryIdQueue.Count}");


					awo.Dispose();

					// CreatePersonalContactDataFromContactItem also returns null when conversion
					// throws, and that case takes this deletion branch as well.
					if (c == null)
					{
						// If we don't have a PersonalContactData awo must have had no phone numbers, 
						// and is effectively deleted.
						Trace.Instance.TraceInformation("Item has been deleted.", new object[0]);
						var originalValue = _contactDeleted;
						if (originalValue == null)
						{
							continue;
						}

						originalValue(this, EventArgs.Empty);
					}
					else
					{
						var originalValue = _contactModified;
						if (originalValue == null)
						{
							continue;
						}

						originalValue(this, new EventArgs<PersonalContactData>(c));
					}

				}
				finally
				{
					_activityEnded?.Invoke(this, EventArgs.Empty);
				}
			}
		}


		private void ContactsMonitorItemDeleted(object sender, EventArgs e)
		{
			try
			{
				// Deletions bypass the queues and run on the monitor's thread. ContactDeleted can
				// therefore be raised before earlier queued adds or modifications are processed.
				_activityStarted?.Invoke(this, EventArgs.Empty);

				var v = _contactDeleted;
				v?.Invoke(this, EventArgs.Empty);
			}
			finally
			{
				_activityEnded?.Invoke(this, EventArgs.Empty);
			}
		}
		#region CalendarMonitor
		private void AppointmentMonitor_ItemAdded(object sender, EventArgs<BelletorOutlookAppointmentItem> e)
		{
			// All three appointment handlers ignore the item and raise the same
			// AppointmentsChanged notification.
			var originalValue = _appointmentsChanged;
			if (originalValue == null)
			{
				return;
			}
			originalValue(this, EventArgs.Empty);
		}

		private void AppointmentMonitor_ItemModified(object sender, EventArgs<BelletorOutlookAppointmentItem> e)
		{
			var originalValue = _appointmentsChanged;
			if (originalValue == null)
			{
				return;
			}
			originalValue(this, EventArgs.Empty);
		}

		private void AppointmentMonitor_ItemDeleted(object sender, EventArgs e)
		{
			var originalValue = _appointmentsChanged;
			if (originalValue == null)
			{
				return;
			}
			originalValue(this, EventArgs.Empty);
		}
		#endregion

		#region Outlook Details

		/// <summary>
		/// Gets the contact folders.
		/// </summary>
		public IEnumerable<EntryStorePair> GetContactFolders()
		{
			// After Dispose this returns an empty list without touching Outlook.
			if (_disposed)
			{
				return new List<EntryStorePair>();
			}
			try
			{
				_activityStarted?.Invoke(this, EventArgs.Empty);
				return GetContactFoldersInternal();
			}
			finally
			{
				_activityEnded?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Walks every top-level folder. A failure in one subtree is logged and that subtree
		/// skipped. OutlookConnectionFailureException is rethrown; other errors are logged and the
		/// partial list is returned. AccessError is set in finally: it becomes false only when the
		/// whole walk completed, and true on any escaping error, including rethrown ones.
		/// </summary>
		private IEnumerable<EntryStorePair> GetContactFoldersInternal()
		{
			var retList = new List<EntryStorePair>();
			var error = true;
			try
			{
				using (var outlookApp = OutlookAppMonitor.Instance.GetPersistentOutlookApp())
				{
					CheckMapi(outlookApp);
					using (var moveTo = outlookApp.Folders)
					{
						foreach (var folder in moveTo)
						{
							try
							{
								retList.AddRange(GetContactFoldersRecursive(folder));
							}
							catch (Exception ex)
							{
								Trace.Instance.TraceError(ex);
							}
						}
					}
					// Makes sure the default Contacts folder is in the list even when the
					// recursive test did not pick it.
					retList = AddDefaultContactFolderIfOtherwiseMissing(outlookApp, retList);
				}
				error = false;
			}
			catch (OutlookConnectionFailureException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceError(ex);
			}
			finally
			{
				AccessError = error;
			}
			// Distinct uses the struct equality, so pairs with the same three strings appear once.
			// It is evaluated lazily over retList.
			return retList.Distinct();
		}

		/// <summary>
		/// Delays the first access to the MAPI namespace unless an Outlook explorer is already open.
		/// </summary>
		private void CheckMapi(OutlookAppMonitor.OutlookApp outlookApp)
		{
			// Acts only on the first call in the process. With an explorer open there is no delay.
			// Otherwise, including when outlookApp is null, the calling thread blocks for
			// OutlookSyncDelaySeconds; with the 5-second fallback that is 5 × 1000 = 5000 ms.
			if (_checkedMapi)
			{
				return;
			}
			_checkedMapi = true;
			if (outlookApp != null && outlookApp.HasExplorer)
			{
				Trace.Instance.TraceVerbose("Skipping Delay for NamespaceMapi: Explorer is open");
			}
			else
			{
				var sleeptime = OutlookSyncDelaySeconds;
				Trace.Instance.TraceVerbose($"Sleeping for {sleeptime} seconds for NamespaceMapi");
				Thread.Sleep((int)(sleeptime * TimeSpan.FromSeconds(1).TotalMilliseconds));
			}
		}

		/// <summary>
		/// Gets a list of Contact Folders after recursively parsing all folders in a profile
		/// </summary>
		/// <param name="folder">Folder to begin recursion on. (i.e. Where to start looking)</param>
		/// <returns>List of Contact Folders</returns>
		private IEnumerable<EntryStorePair> GetContactFoldersRecursive(BelletorOutlookFolder folder)
		{
			// Depth-first: a folder is listed before its children. Each visited folder costs one
			// DelayEvery10Calls tick, and a child that throws is logged and its subtree is left
			// out.
			var retList = new List<EntryStorePair>();
			Trace.Instance.TraceVerbose("Checking folder: " + folder.FullFolderPath);
			if (IsFolderForContacts(folder))
			{
				retList.Add(new EntryStorePair(folder));
			}
			DelayEvery10Calls();
			using (var folders = folder.Folders)
			{
				foreach (var childFolder in folders)
				{
					try
					{
						retList.AddRange(GetContactFoldersRecursive(childFolder));
					}
					catch (Exception e)
					{
						Trace.Instance.TraceError(e);
					}
				}
			}

			return retList;
		}

		/// <summary>
		/// The folder's default item type must be contact. A path ending in "Contacts" is accepted
		/// without opening any items; other contact-type folders qualify only if ContactsExist
		/// finds a contact item in them.
		/// </summary>
		private static bool IsFolderForContacts(BelletorOutlookFolder folder)
		{
			if (folder.DefaultItemType != BelletorOutlookItemType.olContactItem)
			{
				return false;
			}
			if (folder.FolderPath.EndsWith("Contacts"))
			{
				return true;
			}
			return ContactsExist(folder);
		}

		/// <summary>
		/// Any stops at the first contact item. An error while enumerating is logged as a warning
		/// and counts as no contacts.
		/// </summary>
		private static bool ContactsExist(BelletorOutlookFolder folder)
		{
			using (var contactItems = folder.Items)
			{
				try
				{
					if (contactItems.Any(item => item.IsContactItem))
					{
						Trace.Instance.TraceVerbose("Found at least one contact in folder: " + folder.FullFolderPath + ".");
						return true;
					}
				}
				catch (Exception e)
				{
					Trace.Instance.TraceWarning(e);
					return false;
				}
			}
			return false;
		}
		/// <summary>
		/// Adds the default contact folder if otherwise missing.
		/// </summary>
		/// <param name="outlookApp">The outlook application.</param>
		/// <param name="retList">The current list of contact folders to be returned to the caller.</param>
		/// <returns>A list of contact folders including the default contact folder if it wasn't already included.</returns>
		private static List<EntryStorePair> AddDefaultContactFolderIfOtherwiseMissing(OutlookAppMonitor.OutlookApp outlookApp, List<EntryStorePair> retList)
		{
			// Contains compares all three strings, so the default folder is added only when no
			// identical pair exists. The folder is disposed in finally once its strings have been
			// copied.
			var folder = outlookApp.GetDefaultFolder(BelletorOutlookDefaultFolderType.olFolderContacts);
			try
			{
				var defaultEntryStorePair = new EntryStorePair(folder);
				if (!retList.Contains(defaultEntryStorePair))
				{
					retList.Add(defaultEntryStorePair);
				}
				return retList;
			}
			finally
			{
				folder?.Dispose();
			}
		}

		/// <summary>
		/// Compares with string ==, an exact, case-sensitive match on FullFolderPath. Any error, or
		/// use after Dispose, gives false.
		/// </summary>
		public bool IsDefaultContactsFolder(string folderPath)
		{
			if (_disposed)
			{
				return false;
			}

			try
			{
				using (var outlookApp = OutlookAppMonitor.Instance.GetPersistentOutlookApp())
				{
					CheckMapi(outlookApp);
					using (var folder = outlookApp.GetDefaultFolder(BelletorOutlookDefaultFolderType.olFolderContacts))
					{
						return folder.FullFolderPath == folderPath;
					}
				}
			}
			catch (Exception e)
			{
				Trace.Instance.TraceWarning(e);
				return false;
			}
		}
		/// <summary>
		/// Gets the contacts.
		/// </summary>
		/// <param name="folderPair">The folder.</param>
		public void GetContacts(EntryStorePair folderPair)
		{
			// After Dispose this returns at once without reading anything.
			if (_disposed)
			{
				return;
			}

			try
			{
				_activityStarted?.Invoke(this, EventArgs.Empty);

				GetContactsInternal(folderPair);
			}
			finally
			{
				_activityEnded?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The local list only feeds the count in the final log line. Callers receive contacts
		/// through ContactAdded, which ProcessPersonalContacts raises per contact. Thread aborts
		/// and connection failures propagate; other errors are logged.
		/// </summary>
		private void GetContactsInternal(EntryStorePair entryStorePair)
		{
			Trace.Instance.TraceStart();
			var contacts = new List<PersonalContactData>();
			try
			{
				using (var outlookApp = OutlookAppMonitor.Instance.GetPersistentOutlookApp())
				{
					CheckMapi(outlookApp);
					contacts = GetContactsHelper(contacts, entryStorePair, outlookApp);
				}
			}
			catch (ThreadAbortException)
			{
				Trace.Instance.TraceInformation("Thead aborted in contact sync", new object[0]);
				throw;
			}
			catch (OutlookConnectionFailureException)
			{
				throw;
			}
			catch (Exception e)
			{
				Trace.Instance.TraceError("Error processing contacts");
				Trace.Instance.TraceError(e);
			}
			Trace.Instance.TraceInformation($"Processed {contacts.Count} from {entryStorePair.Path}", new object[0]);
		}

		/// <summary>
		/// Reads the folder first and then hooks it into ContactsMonitor, so later changes arrive
		/// as monitor events. The getter creates a monitor if none exists. If the folder cannot be
		/// opened, the error is logged and contacts is returned unchanged.
		/// </summary>
		private List<PersonalContactData> GetContactsHelper(List<PersonalContactData> contacts, EntryStorePair folder,
			OutlookAppMonitor.OutlookApp outlookApp)
		{
			Trace.Instance.TraceInformation("Scanning outlook contacts folder; Outlook.Version = " + outlookApp.Version, new object[0]);
			try
			{
				using (var targetFolder = outlookApp.GetFolderFromID(folder.EntryId, folder.StoreId))
				{
					contacts.AddRange(ProcessPersonalContacts(targetFolder)); //PersonalContacts
					var contactsMonitor = ContactsMonitor;
					if (contactsMonitor != null)
					{
						contactsMonitor.HookupItemEvents(targetFolder);
					}
				}
			}
			catch (ThreadAbortException)
			{
				//Let the thread abort exception kick this method off the stack
				throw;
			}
			catch (Exception e)
			{
				Trace.Instance.TraceError("Error getting Contacts");
				Trace.Instance.TraceError(e);
			}
			return contacts;
		}

		/// <summary>
		/// Gets the appointments of the default calendar folder, retrying while Outlook is unavailable.
		/// </summary>
		/// <returns>The list of appointments, or null if they could not be read.</returns>
		public virtual List<OutlookAppt> GetNextAppointmentsList()
		{
			if (_disposed)
			{
				return new List<OutlookAppt>();
			}

			List<OutlookAppt> appointments = null;
			Trace.Instance.TraceStart();
			try
			{
				// The loop ends once appointments is non-null or after 20 attempts.
				// GetAppointmentsFromItems always returns a list, so only a caught exception leads
				// to a retry. Every attempt after the first sleeps 5000 ms before starting.
				for (int attempt = 0; appointments == null && attempt < OutlookAppRetryAttempts; attempt++)
				{
					if (attempt > 0)
					{
						Thread.Sleep(OutlookAppRetryDelayMilliseconds);
					}

					// The lock is held for the whole attempt, so Dispose waits for it. A disposal
					// between attempts returns an empty list.
					lock (_outlookDisposeLockObject)
					{
						if (_disposed)
						{
							return new List<OutlookAppt>();
						}

						using (var outlookApp = OutlookAppMonitor.Instance.GetPersistentOutlookApp())
						{
							CheckMapi(outlookApp);
							// CheckMapi runs before this null test. A null app returns null at
							// once, without using the remaining attempts.
							if (outlookApp == null)
							{
								return null;
							}

							try
							{
								using (var calendarFolder = outlookApp.GetDefaultFolder(BelletorOutlookDefaultFolderType.olFolderCalendar))
								{
									// The calendar folder is hooked on every call, so the current
									// AppointmentMonitor sees its changes.
									AppointmentMonitor?.HookupItemEvents(calendarFolder);
									using (var items = calendarFolder.Items)
									{
										appointments = GetAppointmentsFromItems(items);
									}
								}
							}
							catch (ThreadAbortException)
							{
								throw;
							}
							catch (Exception ex)
							{
								Trace.Instance.TraceError("Error getting appointments (" + ex.Message + ")");
							}
						}
					}
				}
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceError("Error getting the next appointments list");
				Trace.Instance.TraceError("Exception (" + ex.Message + ")");
			}
			// Null here means every attempt failed. An empty list means there are no upcoming
			// appointments or the helper is disposed.
			return appointments;
		}

		/// <summary>
		/// The appointments of the calendar items that have not ended yet and start within the next day, recurrences included, by start time.
		/// </summary>
		private static List<OutlookAppt> GetAppointmentsFromItems(BelletorOutlookItems items)
		{
			// Sorting by [Start] ascending comes before IncludeRecurrences, the order in which the
			// Outlook object model expands recurring items. The filter keeps items not yet ended
			// that start within a day. For example, at 9:00 an 8:00–10:00 meeting today is kept,
			// and one at 9:30 tomorrow is not.
			var appointments = new List<OutlookAppt>();
			DateTime now = DateTime.Now;
			items.Sort("[Start]", false);
			items.IncludeRecurrences = true;
			// The dates use the current culture's "g" format (short date and time), so the bounds
			// are accurate to the minute and match how Outlook parses Restrict strings.
			string filter = string.Format(CultureInfo.CurrentCulture, "[End] >= '{0:g}' AND [Start] <= '{1:g}'", now, now.AddDays(1));
			using (var upcoming = items.Restrict(filter))
			{
				foreach (BelletorOutlookItem item in upcoming)
				{
					if (item.IsAppointmentItem)
					{
						using (var appointment = item.ToAppointmentItem())
						{
							appointments.Add(new OutlookAppt(appointment));
						}
					}
				}
			}
			return appointments;
		}

		/// <summary>
		/// Process the Contact Folders
		/// </summary>
		/// <param name="folder">Folder containing contacts (i.e. Contacts folder)</param>
		/// <returns>List of PersonalContactData</returns>
		private IEnumerable<PersonalContactData> ProcessPersonalContacts(BelletorOutlookFolder folder)
		{
			// Outlook item collections are indexed from 1, so the loop runs from 1 to the count
			// read once at the start. Each item is handled under the dispose lock. If Dispose
			// happened in between, all results are dropped, although ContactAdded has already been
			// raised for the earlier items.
			var outlookContactsList = new List<PersonalContactData>();
			if (folder == null)
			{
				return outlookContactsList;
			}
			using (var contacts = folder.Items)
			{
				int count = contacts.Count;
				if (count <= 0)
				{
					return outlookContactsList;
				}
				Trace.Instance.TraceStart($"Processing {count} contacts");
				for (int i = 1; i <= count; i++)
				{
					lock (_outlookDisposeLockObject)
					{
						if (_disposed)
						{
							return new List<PersonalContactData>();
						}

						Trace.Instance.TraceVerbose($"Processing {i} of {count} contacts");
						DelayEvery10Calls();
						var c = GetContactItemToPersonalContactData(contacts, i);
						if (IsPersonalContactDataValid(c))
						{
							outlookContactsList.Add(c);
							// Handlers run while the dispose lock is held, so a handler that
							// blocks also delays Dispose.
							_contactAdded?.Invoke(this, new EventArgs<PersonalContactData>(c));
						}
					}
				}
			}
			Trace.Instance.TraceStop();
			return outlookContactsList;
		}

		/// <summary>
		/// For example, calls 10, 20 and 30 each sleep 50 ms and all others return at once. Because
		/// the counter is shared, the calls can come from any mix of scans and workers.
		/// </summary>
		private void DelayEvery10Calls()
		{
			// This routine is called a *lot* when we're trying to sync with Outlook.  Make sure
			// we insert a delay every 10th call to Outlook to avoid the error status state in OutlookAccess
			_contactItemCount += 1;
			if (_contactItemCount % AddressBookDelayCursorTimer != 0)
				return;

			Thread.Sleep(ThreadProgressSleepCount);
		}

		/// <summary>
		/// Returns null for items that are not contact items and for failed conversions, which are
		/// logged with their index. Both wrappers are disposed once the data is copied out, so the
		/// result must not depend on them.
		/// </summary>
		private PersonalContactData GetContactItemToPersonalContactData(BelletorOutlookItems contacts, int i)
		{
			try
			{
				using (var contactItem = contacts[i])
				{
					if (!contactItem.IsContactItem)
					{
						return null;
					}
					using (var contact = contactItem.ToContactItem())
					{
						return CreatePersonalContactDataFromContactItem(contact);
					}
				}
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (Exception e)
			{
				Trace.Instance.TraceError($"GetContactItemToPersonalContactData: Error converting the outlook contact #{i}");
				Trace.Instance.TraceError(e);
				return null;
			}
		}

		/// <summary>
		/// A contact counts as usable only when it is non-null and has at least one phone number.
		/// </summary>
		private static bool IsPersonalContactDataValid(PersonalContactData contact)
		{
			return contact != null && contact.PhoneNumbers.Any();
		}

		/// <summary>
		/// Creates a personal contact data object from the provided contact item.
		/// </summary>
		/// <param name="contactItem">The contact item.</param>
		/// <returns>
		/// A PersonalContactData object containing Outlook contact data, or null if the contactItem is null or has no valid phone numbers.
		/// </returns>
		private PersonalContactData CreatePersonalContactDataFromContactItem(BelletorOutlookContactItem contactItem)
		{
			// Phone numbers are read first, so contacts without any skip the parent-folder lookup.
			// The folder is disposed after its path and store id have been read. The trace logs
			// only the first text element of each name part.
			if (contactItem == null)
			{
				return null;
			}
			try
			{
				var phoneNumberList = GetPhoneNumbersForContactItem(contactItem);
				if (!phoneNumberList.Any())
				{
					return null;
				}

				using (var parentFolder = contactItem.GetParentFolder())
				{
					var c = CreateLocalPersonalContactData(parentFolder, contactItem, phoneNumberList);
					Trace.Instance.TraceVerbose("Created personal contact data for " + FirstTextElement(c.LastName) + ", " + FirstTextElement(c.FirstName) + " (" + FirstTextElement(c.Organization) + ")");
					return c;
				}
			}
			catch (ThreadAbortException)
			{
				Trace.Instance.TraceError("Conversion to local personal contact data thread aborted");
				throw;
			}
			catch (Exception e)
			{
				Trace.Instance.TraceError("Conversion to local personal contact data failed");
				Trace.Instance.TraceError(e);
				return null;
			}
		}
		/// <summary>
		/// Gets the first text element of the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>A string that contains the first char of a string with a specified name, because some names may start with an accent.</returns>
		private static string FirstTextElement(string value)
		{
			// Null becomes the empty string, which yields an empty element. A name starting with a
			// letter plus a combining accent returns both code points together as one element.
			var safeValue = value ?? string.Empty;
			return StringInfo.GetNextTextElement(safeValue, 0);
		}

		/// <summary>
		/// Creates a PersonalContactData object that indicates it was added from Outlook.
		/// </summary>
		/// <param name="parentFolder">The parent folder.</param>
		/// <param name="contact">The contact.</param>
		/// <param name="phoneNumberList">The phone number list.</param>
		/// <returns></returns>
		private PersonalContactData CreateLocalPersonalContactData(BelletorOutlookFolder parentFolder, BelletorOutlookContactItem contact, IEnumerable<ReadonlyContactPhoneNumberData> phoneNumberList)
		{
			// The company name is cut to 30 characters. If the built UserName is not Valid, the
			// contact is returned with no Name and no Image.
			var personalContactData = PersonalContactData.CreateLocallyOwnedContact(contact.EntryID, phoneNumberList);

			personalContactData.Organization = Substring(contact.CompanyName, 30);

			personalContactData.SourceIdentifier = parentFolder?.FullFolderPath;

			// This must follow CreateLocallyOwnedContact, because the name takes the formatted
			// default phone number from the data it already holds.
			var name = PopulateUserNameFromContactItem(contact, personalContactData);

			if (!name.Valid)
			{
				return personalContactData;
			}

			personalContactData.Name = name;
			PopulateContactImage(parentFolder, contact, personalContactData);
			return personalContactData;
		}

		private void PopulateContactImage(BelletorOutlookFolder parentFolder, BelletorOutlookContactItem contact, PersonalContactData personalContactData)
		{
			// Here the picture attachment is only checked for presence and disposed in finally.
			// The bytes are fetched later through the loader from CreateImageLoader.
			using (var contactAttachments = contact.GetAttachments())
			{
				var contactPicture = contactAttachments.ContactPicture;
				try
				{
					if (contactPicture == null)
					{
						return;
					}
					personalContactData.Image = new ContactImageAdapter(contactPicture, CreateImageLoader(contact, parentFolder));
				}
				finally
				{
					contactPicture?.Dispose();
				}
			}
		}

		/// <summary>
		/// Truncates the value to the maximum length.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="maxLength">The maximum length.</param>
		/// <returns>The value, shortened to at most maxLength characters.</returns>
		private static string Substring(string value, int maxLength)
		{
			// Null and empty values are returned as they are. For example, a 35-character value
			// becomes its first 30 characters; one of 30 or fewer is returned unchanged.
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			if (value.Length <= maxLength)
			{
				return value;
			}
			return value.Substring(0, maxLength);
		}

		private static UserName PopulateUserNameFromContactItem(BelletorOutlookContactItem contactItem, ReadonlyContactData personalContactData)
		{
			// All six name parts are limited to 30 characters, the same limit used for the company
			// name.
			var firstName = Substring(contactItem.FirstName, 30);
			var middleName = Substring(contactItem.MiddleName, 30);
			var lastName = Substring(contactItem.LastName, 30);
			var title = Substring(contactItem.Title, 30);
			var suffix = Substring(contactItem.Suffix, 30);
			var nickname = Substring(contactItem.NickName, 30);

			return new UserName(ContactPhoneNumberUtils.FormattedDefaultPhoneNumber(personalContactData), title, firstName, middleName, lastName, suffix)
			{
				Nickname = nickname
			};
		}

		private Func<byte[]> CreateImageLoader(BelletorOutlookContactItem contact, BelletorOutlookFolder parentFolder)
		{
			// Only the id strings are captured, not Outlook objects, so the loader can run after
			// the contact and folder have been disposed. storeId is null when there was no parent
			// folder.
			var entryId = contact.EntryID;
			var storeId = parentFolder?.StoreID;
			return () => GetImageForContact(entryId, storeId);
		}

		private byte[] GetImageForContact(string entryID, string storeId)
		{
			// Never returns null: no picture, or any error, gives an empty array. The temp file is
			// deleted in finally on every path that created one.
			Trace.Instance.TraceVerbose("Async getting image for contact with entry ID: " + entryID);

			string tempfile = null;
			try
			{
				tempfile = GetContactPictureAsFile(entryID, storeId);
				if (tempfile == null)
					return new byte[0];
				return ContactUtils.GetResizedImageBytesFromFile(tempfile);
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceError(ex);
			}
			finally
			{
				if (!string.IsNullOrEmpty(tempfile))
					File.Delete(tempfile);
			}
			return new byte[0];
		}

		/// <summary>
		/// Gets the contact picture from the provided contactItem.
		/// </summary>
		/// <param name="entryID">The unique identifier for the contact (identifies the contact WITHIN the outlook datastore).</param>
		/// <param name="storeId">The unique identifier for the COLLECTION OF Contacts (the Outlook datastore where the EntryID was found).</param>
		/// <returns>A path to an image file</returns>
		private string GetContactPictureAsFile(string entryID, string storeId)
		{
			// Reopens the item by id through its own app handle because the original objects are
			// gone by then. Returns null for a missing or zero-size picture. Otherwise it returns
			// a temp file path that the caller must delete.
			using (var outlookApp = OutlookAppMonitor.Instance.GetPersistentOutlookApp())
			{
				CheckMapi(outlookApp);
				if (outlookApp == null)
				{
					return null;
				}
				using (var item = outlookApp.GetItemFromID(entryID, storeId))
				{
					using (var contact = item.ToContactItem())
					{
						using (var contactAttachments = contact.GetAttachments())
						{
							using (var contactPicture = contactAttachments.ContactPicture)
							{
								if (contactPicture == null || contactPicture.Size == 0)
								{
									return null;
								}
								// GetTempFileName creates an empty file and SaveAsFile writes the
								// picture over it.
								string tempfile = Path.GetTempFileName();
								contactPicture.SaveAsFile(tempfile);
								return tempfile;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Converts an outlook BelletorOutlookContactItem to the application's phone number format.
		/// </summary>
		/// <param name="contact">The contact.</param>
		/// <returns>Returns a List of ReadonlyContactPhoneNumberData if the BelletorOutlookContactItem has valid phone numbers; otherwise, returns an empty List.</returns>
		private static List<ReadonlyContactPhoneNumberData> GetPhoneNumbersForContactItem(BelletorOutlookContactItem contact)
		{
			// Checks 14 fields in a fixed order and skips empty ones, so the list keeps that
			// order. For example, a contact with only mobile and home numbers yields [Mobile,
			// Home]. Fields without a PhoneNumberType use a text label instead.
			var phoneNumbers = new List<ReadonlyContactPhoneNumberData>();
			WithPhoneNumberOfType(phoneNumbers, contact.PrimaryTelephoneNumber, PhoneNumberType.Primary);
			WithPhoneNumberOfType(phoneNumbers, contact.BusinessTelephoneNumber, PhoneNumberType.Work);
			WithPhoneNumberOfType(phoneNumbers, contact.Business2TelephoneNumber, PhoneNumberType.Work2);
			WithPhoneNumberOfType(phoneNumbers, contact.MobileTelephoneNumber, PhoneNumberType.Mobile);
			WithPhoneNumberOfType(phoneNumbers, contact.CompanyMainTelephoneNumber, "Company Main");
			WithPhoneNumberOfType(phoneNumbers, contact.AssistantTelephoneNumber, "Assistant");
			WithPhoneNumberOfType(phoneNumbers, contact.HomeTelephoneNumber, PhoneNumberType.Home);
			WithPhoneNumberOfType(phoneNumbers, contact.Home2TelephoneNumber, "Home 2");
			WithPhoneNumberOfType(phoneNumbers, contact.CarTelephoneNumber, "Car");
			WithPhoneNumberOfType(phoneNumbers, contact.CallbackTelephoneNumber, "Callback");
			WithPhoneNumberOfType(phoneNumbers, contact.OtherTelephoneNumber, PhoneNumberType.Other);
			WithPhoneNumberOfType(phoneNumbers, contact.PagerNumber, "Pager");
			WithPhoneNumberOfType(phoneNumbers, contact.RadioTelephoneNumber, "Radio");
			WithPhoneNumberOfType(phoneNumbers, contact.TtyTddTelephoneNumber, "TTY/TDD");
			return phoneNumbers;
		}

		/// <summary>
		/// Adds the phone number of phone number type.
		/// </summary>
		/// <param name="phoneNumbers">The phone numbers.</param>
		/// <param name="phoneNumber">The phone number.</param>
		/// <param name="phoneNumberType">Type of the phone number.</param>
		/// <returns>A list of ReadonlyContactPhoneNumberData.</returns>
		private static List<ReadonlyContactPhoneNumberData> WithPhoneNumberOfType(List<ReadonlyContactPhoneNumberData> phoneNumbers, string phoneNumber, PhoneNumberType phoneNumberType)
		{
			// The emptiness test uses the adapter's PhoneNumber after construction, while the
			// label overload tests the raw input. Both return the same list they were given.
			var crpnd = new PhoneNumberAdapter(phoneNumber, phoneNumberType);
			if (string.IsNullOrEmpty(crpnd.PhoneNumber))
			{
				return phoneNumbers;
			}
			phoneNumbers.Add(crpnd);
			return phoneNumbers;
		}
		/// <summary>
		/// Adds the phone number of phone number type.
		/// </summary>
		/// <param name="phoneNumbers">The phone numbers.</param>
		/// <param name="phoneNumber">The phone number.</param>
		/// <param name="customPhoneNumberLabel">The phone number label used for miscellaneous phone number types.</param>
		/// <returns>A list of ReadonlyContactPhoneNumberData.</returns>
		private static List<ReadonlyContactPhoneNumberData> WithPhoneNumberOfType(List<ReadonlyContactPhoneNumberData> phoneNumbers, string phoneNumber, string customPhoneNumberLabel)
		{
			// Empty or null numbers are skipped before any adapter is created.
			if (string.IsNullOrEmpty(phoneNumber))
			{
				return phoneNumbers;
			}
			phoneNumbers.Add(new PhoneNumberAdapter(phoneNumber, customPhoneNumberLabel));
			return phoneNumbers;
		}

		/// <summary>
		/// Does the folder have at least one contact.
		/// </summary>
		/// <param name="folderPair">The folder.</param>
		/// <returns></returns>
		public bool DoesFolderHaveAtLeastOneContact(EntryStorePair folderPair)
		{
			// After Dispose this returns false without touching Outlook.
			if (_disposed)
			{
				return false;
			}

			try
			{
				_activityStarted?.Invoke(this, EventArgs.Empty);
				var result = DoesFolderHaveAtLeastOneContactInternal(folderPair);
				Trace.Instance.TraceVerbose($"Outlook folder {folderPair.Path} has at least one contact, and can be used for synchronization: {result}");
				return result;
			}
			finally
			{
				_activityEnded?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The app handle is disposed in finally, as a using block would. Any failure, including a
		/// folder that cannot be found, is logged and gives false.
		/// </summary>
		private bool DoesFolderHaveAtLeastOneContactInternal(EntryStorePair folder)
		{
			try
			{
				var outlookApp = OutlookAppMonitor.Instance.GetPersistentOutlookApp();
				try
				{
					CheckMapi(outlookApp);
					using (var targetFolder = outlookApp.GetFolderFromID(folder.EntryId, folder.StoreId))
					{
						return FolderHasAtLeastOneContact(targetFolder);
					}
				}
				finally
				{
					outlookApp?.Dispose();
				}
			}
			catch (Exception e)
			{
				Trace.Instance.TraceError("Error getting Contacts");
				Trace.Instance.TraceError(e);
				return false;
			}
		}

		/// <summary>
		/// Uses the same validity test as ProcessPersonalContacts but stops at the first valid
		/// contact. It raises no events, takes no lock and does not throttle. In the worst case it
		/// fully converts every item in the folder.
		/// </summary>
		private bool FolderHasAtLeastOneContact(BelletorOutlookFolder folder)
		{
			if (folder == null)
			{
				return false;
			}
			using (var contacts = folder.Items)
			{
				int count = contacts.Count;
				if (count <= 0)
				{
					return false;
				}
				Trace.Instance.TraceStart($"Processing {count} contacts");
				for (int i = 1; i <= count; i++)
				{
					Trace.Instance.TraceVerbose($"Processing {i} of {count} contacts");
					var c = GetContactItemToPersonalContactData(contacts, i);
					if (IsPersonalContactDataValid(c))
					{
						return true;
					}
				}
			}
			return false;
		}

		#region MonitorCleanup

		public void Dispose()
		{
			// The lock makes Dispose wait for an item or appointment attempt already under way.
			// The flag makes a second call do nothing.
			lock (_outlookDisposeLockObject)
			{
				if (_disposed)
				{
					return;
				}

				_disposed = true;

				// Free thread resources
				_contactAddUpdateThread.Dispose();
				_contactModifiedIdThread.Dispose();

				// Unhook from events
				OutlookAppMonitor.Instance.NewAppCreated -= Instance_NewAppCreated;
				OutlookAppMonitor.Instance.AppDisposed -= Instance_AppDisposed;
				OutlookAppMonitor.Instance.AppRestarted -= Instance_AppRestarted;

				Trace.Instance.TraceVerbose("Disposing of OutlookMonitor...");

				TearDownContactsMonitor();
				TearDownAppointmentMonitor();
				Trace.Instance.TraceVerbose("-------------------------------------------");
				Trace.Instance.TraceVerbose("Tearing down OutlookApp");
				// This disposes the process-wide OutlookAppMonitor singleton, not just this
				// helper's use of it.
				OutlookAppMonitor.Instance.Dispose();
				Trace.Instance.TraceVerbose("-------------------------------------------");

			}
		}

		#endregion
		#endregion

		#region Outlook Installed
		/// <summary>
		/// Only checks whether the Outlook.Application ProgID is registered. GetTypeFromProgID
		/// returns null when it is not, and Outlook is not started.
		/// </summary>
		public static bool OutlookIsInstalled()
		{
			// Make sure we have the appropriate key exposed/available otherwise we scream 'Not Installed'!
			return null != Type.GetTypeFromProgID("Outlook.Application");
		}

		#endregion
	}
}
