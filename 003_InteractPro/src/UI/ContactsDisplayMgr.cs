/*
 * Shows the contact list for the phone client: a header with a tool panel and a search menu above
 * an area that swaps between a loading spinner, the contact tiles and an empty-list message. The
 * contacts manager raises source-loaded and update events; these lead through RefreshFilter and
 * FilterChanged, which rebuild FilteredList from the display filters and the phone's state.
 * UpdateSearchString then hands the current search text to a worker, and SearchTimer_Elapsed
 * narrows FilteredList to the tiles that match. Menu and tool-panel events flow back into the
 * properties here, which raise this control's own change events. Drag-and-drop of calls onto tiles
 * is resolved through a DropTargetHelper and reported by DroppedOnDropTarget.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Threading;
using Fensatix.Utility;
using Singletons;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Panel that owns every child control of the contacts area and acts as the
	/// DropTargetContainerListManager that the drop-target helper queries for its containers.
	/// </summary>
	public class ContactsDisplayMgr : Panel, DropTargetContainerListManager
	{
		/// <summary>
		/// Chooses which message SetEmptyListText shows when a search leaves no tiles; Idle leaves
		/// the label blank and the list showing.
		/// </summary>
		private enum ListDisplayState
		{
			Idle = 0,
			Empty = 1,
			Searching = 2,
			NoMatches = 3,
			Filtered = 4
		}

		#region Controls

		private Panel headerPanel;
		private DisplayVisibilityMenu searchControl;
		private ContactsToolPanel filterControl;
		private Panel contactsArea;
		private ContactListPanel contactListPanel;
		private TableLayoutPanel tableLayoutPanel1;
		private Label spinnerText;
		private CircularProgress progressCircle;
		private Panel listSpacerPanel;
		private Panel contactsPanel;
		private Panel emptyListPanel;
		private Label emptyListLabel;

		#endregion

		#region Public methods / properties

		/// <summary>
		/// Delay in milliseconds.
		/// </summary>
		private const int AddContactWatcherDelay = 10000;

		/// <summary>
		/// Forwards subscriptions straight to the inner list panel, so the handler is attached to
		/// that panel rather than stored here.
		/// </summary>
		public event System.EventHandler ActiveMouseWheel
		{
			add { contactListPanel.ActiveMouseWheel += value; }
			remove { contactListPanel.ActiveMouseWheel -= value; }
		}

		/// <summary>
		/// Set and cleared by the phone's Registered and Unregistered events; FilterByRules passes
		/// the phone to the manager only while this is true.
		/// </summary>
		private bool phoneAvailable;

		/// <summary>
		/// Backing field for Phone; the setter keeps the event subscriptions on this object in step
		/// with it.
		/// </summary>
		private Phone.Phone phone;

		public Phone.Phone Phone
		{
			get
			{
				return phone;
			}
			set
			{
				// Assigning the same phone again returns early, so its handlers are not attached a
				// second time.
				if (phone == value)
				{
					return;
				}

				// Handlers are detached from the old phone before the new one is stored, so a
				// replaced phone no longer triggers refiltering here.
				if (phone != null)
				{
					phone.Registered -= new System.EventHandler(phone_Registered);
					phone.Unregistered -= new System.EventHandler(phone_Unregistered);
				}
				this.phone = value;

				// The drop-target helper gets the same phone, which it needs when it works out
				// which drops are possible.
				dropTargetHelper.Phone = value;
				if (phone != null)
				{
					phone.Registered += new System.EventHandler(phone_Registered);
					phone.Unregistered += new System.EventHandler(phone_Unregistered);
				}
			}
		}

	    public KeyboardAndMouseConfigurationElement KeyboardAndMouseConfigurationElement
	    {
	        set { dropTargetHelper.KeyboardAndMouseConfigurationElement = value; }
	    }

		/// <summary>
		/// A registered phone changes which contacts FilterByRules returns, so the list is
		/// refiltered at once.
		/// </summary>
		private void phone_Registered(object sender, System.EventArgs e)
		{
		    this.phoneAvailable = true;
		    this.FilterChanged();
		}

		private void phone_Unregistered(object sender, System.EventArgs e)
		{
		    this.phoneAvailable = false;
		    this.FilterChanged();
		}

		/// <summary>
		/// Becomes true when the first contact source reports that it has loaded; until then the
		/// search-type and search-preference setters store values without running a search.
		/// </summary>
		private bool contactsInitialized = false;

		internal bool ContactsInitialized
		{
			get { return contactsInitialized; }
			set { contactsInitialized = value; }
		}

		/// <summary>
		/// Backing field for ContactMgr; the setter subscribes to its load, change and mouse
		/// events.
		/// </summary>
		private Fensatix.Interact.Data.Contacts.ContactsMgr contactMgr;

		public Fensatix.Interact.Data.Contacts.ContactsMgr ContactMgr
		{
			get
			{
				return contactMgr;
			}
            set
            {
                // Passing null detaches the five manager events from the current manager and
                // clears the field; a non-null value is stored and its events are attached.
                if (value == null)
                {
                    contactMgr.SystemContactsLoaded -= new System.EventHandler(contactMgr_SystemContactsLoaded);
                    contactMgr.DirectoryContactsLoaded -= new System.EventHandler(contactMgr_DirectoryContactsLoaded);
                    contactMgr.PersonalContactsLoaded -= new System.EventHandler(contactMgr_PersonalContactsLoaded);

                    contactMgr.ContactControlChanged -= new System.EventHandler<ContactControlProxy>(OnContactsChanged);
                    contactMgr.ContactsUpdated -= new System.EventHandler(contactMgr_ContactsUpdated);
                    contactMgr = null;
                    return;
                }
                contactMgr = value;

                contactMgr.SystemContactsLoaded += new System.EventHandler(contactMgr_SystemContactsLoaded);
                contactMgr.DirectoryContactsLoaded += new System.EventHandler(contactMgr_DirectoryContactsLoaded);
                contactMgr.PersonalContactsLoaded += new System.EventHandler(contactMgr_PersonalContactsLoaded);

                contactMgr.ContactControlChanged += new System.EventHandler<ContactControlProxy>(OnContactsChanged);
                contactMgr.ContactsUpdated += new System.EventHandler(contactMgr_ContactsUpdated);
                // Tile right clicks and double clicks come through the manager's shared mouse
                // events, not from each tile control.
                contactMgr.MouseEvents.MouseClick += OnContactMouseClick;
                contactMgr.MouseEvents.SpecialMouseDoubleClickHandler = OnContactDoubleClick;
                filterControl.ContactMgr = contactMgr;
            }
		}


		/// <summary>
		/// Records which contact sources have finished loading (SYSTEM, DIRECTORY, MOBILE,
		/// PERSONAL), not what the user chose to show; MarkContactSourceLoaded flips these to true.
		/// </summary>
		private Dictionary<DisplayFilterType, bool> enabledFilters;

		internal Dictionary<DisplayFilterType, bool> EnabledFilters
		{
			get { return enabledFilters; }
			set { enabledFilters = value; }
		}

		/// <summary>
		/// Which contact types the user has chosen to show, keyed by filter type; read and written
		/// only under syncRootEnabledFilters.
		/// </summary>
		private readonly Dictionary<DisplayFilterType, bool> displayFilters = new Dictionary<DisplayFilterType, bool>();
		/// <summary>
		/// Despite its name this lock guards displayFilters, not enabledFilters.
		/// </summary>
		private readonly object syncRootEnabledFilters = new object();

		internal IReadOnlyDictionary<DisplayFilterType, bool> DisplayFilters
		{
			get
			{
				lock (syncRootEnabledFilters)
				{
					// ReadOnlyDictionary wraps displayFilters itself instead of copying it, so
					// callers see later changes; the lock covers only the creation of the wrapper.
					return new ReadOnlyDictionary<DisplayFilterType, bool>(displayFilters);
				}
			}
		}

		public event System.EventHandler<ContactDragDropEventArgs> DroppedOnDropTarget;

		/// <summary>
		/// Gets the location of the contact list relative to the top level control
		/// </summary>
		internal Point AbsoluteDropLocation
		{
			get
			{
				// Scrolling makes AutoScrollPosition negative, so the offset moves the point up;
				// for example Location (0,0), contactsArea at (0,67) and a list scrolled 100
				// pixels down give (0,-33).
				Point p = Location;
				p.Offset(contactsArea.Location);
				p.Offset(contactListPanel.AutoScrollPosition);
				return p;
			}
		}

		/// <summary>
		/// Contacts that pass the display filters and the drop-target helper, before the search
		/// text is applied; SearchTimer_Elapsed searches a copy of it.
		/// </summary>
		private List<ContactControlProxy> FilteredList { get; set; }

		private string SearchString { get; set; }

		/// <summary>
		/// Latest text handed to UpdateSearchString; SearchTimer_Elapsed copies it into
		/// SearchString when it runs.
		/// </summary>
		private string pendingSearchString;

		public event DisplayFilterEventHandler DisplayFilterChanged;

		private void OnDisplayFilterChanged()
		{
			if (DisplayFilterChanged != null)
			{
				DisplayFilterChanged(this, DisplayFilters);
			}
		}

		public void SetDisplayFilter(DisplayFilterType displayFilterType)
		{
			// Only the tool panel is told; the display filters here change when that panel raises
			// DisplayFilterChanged, which filter_Changed handles.
			filterControl.SetDisplayFilter(displayFilterType);
		}

		/// <summary>
		/// Replaces the whole filter set under the lock; it neither refilters nor raises
		/// DisplayFilterChanged, so callers must ask for a refresh themselves.
		/// </summary>
		public void SetDisplayFilters(Dictionary<DisplayFilterType, bool> filters)
		{
			lock(syncRootEnabledFilters)
			{
				displayFilters.Clear();
				foreach (KeyValuePair<DisplayFilterType, bool> kvp in filters)
				{
					displayFilters.Add(kvp.Key, kvp.Value);
				}
			}
		}

		/// <summary>
		/// Updates internal reponsibilities to account for a change
		/// in contact filter in order to filter the current contact
		/// list.
		/// </summary>
		private void FilterChanged()
		{
			// The trace text names a different method than this one.
			Trace.Instance.Verbose("ContactsDisplayMgr::UpdateContactList");

			// The filtered list is rebuilt first, so the search that follows runs over the new
			// filter result; filtering and searching therefore always combine.
			this.FilteredList = GetFilteredList();

			this.UpdateSearchString(SearchString);
		}

		/// <summary>
		/// Evaluates and filters the ContactControlProxy list using the Contact manager's filter.
		/// </summary>
		/// <returns></returns>
		private List<ContactControlProxy> GetFilteredList()
		{
			// FilterByRules applies the manager's display filters, and the drop-target helper then
			// filters that result again.
			return dropTargetHelper.FilterList<ContactControlProxy>(FilterByRules());
		}

		/// <summary>
		/// The directory filtered contact proxies.
		/// </summary>
		/// <returns></returns>
		private List<ContactControlProxy> FilterByRules()
		{
			// Without a registered phone the manager is asked without one, so any phone-based
			// filtering is skipped.
			if (!this.phoneAvailable)
			{
				return ContactMgr.FilteredContacts(DisplayFilters);
			}

			return ContactMgr.FilteredContacts(DisplayFilters, this.Phone);
		}

		private SearchPref searchPref;
		internal SearchPref ActiveSearchPref
		{
			get { return searchPref; }
			set
			{
				// The non-short-circuit & below evaluates both sides, but the result matches &&; a
				// value set before any source has loaded is only stored.
				bool searchPrefChanged = searchPref != value;
				searchPref = value;

				// Re-running the search with the unchanged text applies the new preference to the
				// list shown.
				if (ContactsInitialized & searchPrefChanged)
				{
					UpdateSearchString(SearchString);
					RaiseSearchPrefChanged(searchPref);
				}
			}
		}

		private SearchType searchType;
		internal SearchType ActiveSearchType
		{
			get { return searchType; }
			set
			{
				bool searchTypeChanged = searchType != value;
				searchType = value;

				// Same rule as ActiveSearchPref: before contacts are initialized the new search
				// type is stored without a search or event.
				if (ContactsInitialized & searchTypeChanged)
				{
					UpdateSearchString(SearchString);
					RaiseSearchTypeChanged(searchType);
				}
			}
		}

		public event ChangedSearchPrefEventHandler SearchPrefChanged;

		private void RaiseSearchPrefChanged(SearchPref searchPref)
		{
			if (SearchPrefChanged != null)
			{
				SearchPrefChanged(this, searchPref);
			}
		}

		/// <summary>
		/// Changes the search preference of what to search for.
		/// </summary>
		public void SetSearchPref(SearchPref searchPref)
		{
			// Only the menu's checkmarks change here; ActiveSearchPref changes through the menu's
			// SearchPrefChanged event.
			this.searchControl.UpdateSearchPrefChecks(searchPref);
		}

		public event ChangedSearchTypeEventHandler SearchTypeChanged;

		private void RaiseSearchTypeChanged(SearchType type)
		{
			if (SearchTypeChanged != null)
			{
				SearchTypeChanged(this, type);
			}
		}

		/// <summary>
		/// Changes the search type of where to search.
		/// </summary>
		public void SetSearchType(SearchType type)
		{
			this.searchControl.UpdateSearchTypeChecks(type);
		}

		private DisplayOrder displayOrder;
		public DisplayOrder DisplayOrder
		{
			get
			{
				return displayOrder;
			}
			set
			{
				// Unchanged values return early, so the manager, the panel and listeners are not
				// updated twice.
				if (displayOrder == value)
				{
					return;
				}

				displayOrder = value;

				// The manager is updated before the list panel so both use the new order when the
				// panel redraws.
				UpdateContactsDisplayOrder();
				contactListPanel.SetDisplayOrder(displayOrder);
				RaiseDisplayOrderChanged(displayOrder);

			}
		}

		private DisplayVisibility displayVisibility;
		public DisplayVisibility DisplayVisibility
		{
			get
			{
				return displayVisibility;
			}
			set
			{
				if (displayVisibility == value)
				{
					return;
				}
				displayVisibility = value;

                // Tiles are reloaded so they lay out presence and numbers in the new position
                // before listeners are told.
                this.contactListPanel.ReloadContacts();
				OnVisibilityChanged(displayVisibility);
			}
		}

		private void UpdateContactsDisplayOrder()
		{
			// Null-conditional because personal contacts can load, and the order be set, only once
			// a manager is assigned.
			this.ContactMgr?.SetDisplayOrder(DisplayOrder);
		}

		public event ChangedDisplayOrderEventHandler DisplayOrderChanged;

		private void RaiseDisplayOrderChanged(DisplayOrder order)
		{
            if (DisplayOrderChanged == null)
			{
				return;
			}

			DisplayOrderChanged(this, order);
		}

		/// <summary>
		/// Changes the name order to appear in first middle last or last middle first order.
		/// </summary>
		public void SetDisplayOrder(DisplayOrder order)
		{
			// Sets only the menu's checks; DisplayOrder itself changes through the menu's
			// DisplayOrderChanged event.
			this.searchControl.UpdateDisplayOrderChecks(order);
		}

		public event ChangedDisplayVisibilityEventHandler DisplayVisibilityChanged;

		private void OnVisibilityChanged(DisplayVisibility visibility)
		{
            if (this.DisplayVisibilityChanged == null)
			{
				return;
			}

			DisplayVisibilityChanged(this, visibility);
		}

		/// <summary>
		/// Changes the position of the presence and phone numbers.
		/// </summary>
		public void SetDisplayVisibility(DisplayVisibility visibility)
		{
			// Sets only the menu's state; DisplayVisibility changes through the menu's
			// DisplayVisibilityChanged event.
			this.searchControl.SetVisibility(visibility);
		}

		/// <summary>
		/// Supplies item heights and tile parameters for each density level; assigned in the
		/// constructor before any layout code reads it.
		/// </summary>
		private readonly ContactDisplaySettingsElement contactDisplaySettings;

		/// <summary>
		/// The getter reads the tool panel's level, while SetZoomLevel compares against the
		/// zoomLevel field; both are written together in SetZoomLevel.
		/// </summary>
		public DensityLevel ZoomLevel
		{
            get
            {
                return this.filterControl.ZoomLevel;
            }
            set
			{
				SetZoomLevel(value, true);
			}
		}

		private DensityLevel zoomLevel;

		/// <summary>
		/// raiseEvent is false for previews, so a preview changes the tiles without telling
		/// ZoomLevelChanged listeners.
		/// </summary>
		private void SetZoomLevel(DensityLevel level, bool raiseEvent)
		{
			// The same level returns early, which also ends the loop when setting
			// filterControl.ZoomLevel echoes back through filterControl_ZoomLevelChanged.
			if (level == zoomLevel)
			{
				return;
			}

			zoomLevel = level;

			this.filterControl.ZoomLevel = level;
			ApplyZoomLevel(level);

			if (!raiseEvent)
			{
				return;
			}

			OnZoomLevelChanged(level);
		}

		private void ApplyZoomLevel(DensityLevel level)
		{
			// Density is set through a static member of ContactControlProxy, so it applies to
			// every proxy at once, not just this list's.
			ContactControlProxy.SetDensityLevel(level);
			this.contactListPanel.ItemHeight = contactDisplaySettings.GetItemHeight(level);
			ApplyTileParameters();
		}

		/// <summary>
		/// Hands the tiles the sizes of the zoom level; in the compact view they show on one line, with their pictures.
		/// </summary>
		private void ApplyTileParameters()
		{
			// The parameters come from the tool panel's level, which SetZoomLevel has already
			// updated.
			SimulatedFlowLayoutPanel.ZoomLevelParameters parameters = contactDisplaySettings.GetParameters(CurrentZoomLevel());
			if (ContactMgr?.CompactView == true)
			{
				parameters.DensityLevel = DensityLevel.Compact;
				parameters.ContactLines = 1;
			}

			// InvokeIfRequired moves the panel update onto the control's thread when called from
			// elsewhere.
			this.InvokeIfRequired(() => this.contactListPanel.SetZoomLevelParameters(parameters));
		}

		public event ChangedZoomLevelEventHandler ZoomLevelChanged;

		private void OnZoomLevelChanged(DensityLevel zoomLevel)
		{
			if (this.ZoomLevelChanged != null)
			{
				ZoomLevelChanged(this, zoomLevel);
			}
		}

		/// <summary>
		/// NONE means no preview is in progress; otherwise it holds the level to return to when the
		/// preview ends.
		/// </summary>
		private DensityLevel lastZoomLevel = DensityLevel.NONE;

		private void HandleZoomLevelPreview(object sender, ContactDisplaySettingsElement.ZoomLevelPreviewEventArgs e)
		{
			// With IsPreview true the saved level is restored; otherwise the event's Zoom level is
			// shown as a preview.
			if(e.IsPreview)
			{
				RestoreContactViewStateFromPreview();
				return;
			}

            this.SetContactViewStateForPreview(e.Zoom);
		}

		private void RestoreContactViewStateFromPreview()
		{
			if (this.lastZoomLevel == DensityLevel.NONE)
			{
				return;
			}

			// Restoring also skips the event, and clearing the saved value lets a later preview
			// save the then current level.
			this.SetZoomLevel(this.lastZoomLevel, false);
			this.lastZoomLevel = DensityLevel.NONE;
		}

		private void SetContactViewStateForPreview(DensityLevel newZoomLevel)
		{
			// Only the first preview saves the level, so with level A showing, previews of B and
			// then C still restore A.
			if (this.lastZoomLevel == DensityLevel.NONE)
			{
				this.lastZoomLevel = this.ZoomLevel;
			}

			SetZoomLevel(newZoomLevel, false);
		}

		private void ContactDisplaySettingsElement_ConfigurationChanged(object sender, EventArgs e)
		{
			// Only the item height is refreshed from the new configuration; tile parameters stay
			// until the next zoom or compact-view change.
			this.contactListPanel.ItemHeight = contactDisplaySettings.GetItemHeight(CurrentZoomLevel());
		}

		private DensityLevel CurrentZoomLevel()
		{
			return filterControl.ZoomLevel;
		}

		/// <summary>
		/// Finishes up the control once it is sized and so forth
		/// </summary>
		public void SetupComplete()
		{
            // If the contacts are already loaded, apply them now.
            // Otherwise, they will be applied once loading completes.
            if (ContactMgr.IsInitialized)
            {
                // Each source already loaded is replayed through its load handler;
                // MarkContactSourceLoaded makes a replay do nothing if the real event has already
                // been handled.
                if (ContactMgr.IsSystemContactsLoaded)
                {
                    this.contactMgr_SystemContactsLoaded(this, EventArgs.Empty);
                }

                if (ContactMgr.IsDirectoryContactsLoaded)
                {
                    this.contactMgr_DirectoryContactsLoaded(this, EventArgs.Empty);
                }

                if (ContactMgr.IsPersonalContactsLoaded)
                {
                    this.contactMgr_PersonalContactsLoaded(this, EventArgs.Empty);
                }
			}
		}

		#endregion

		public ContactsDisplayMgr(ContactDisplaySettingsElement config)
		{
			// Stored first because ApplyTileParameters, called a few steps later, reads it.
			contactDisplaySettings = config;

			InitializeComponent();

			// Default filters must exist before anything reads DisplayFilters or EnabledFilters.
			SetDisplayFilters();

			InitializeStrings();

			SearchString = string.Empty;

			HookControlEvents();
			ApplyTileParameters();

			// ContactsInitialized is still false here, so if these calls make the menu raise its
			// change events, the Active setters only store the defaults.
			searchControl.UpdateSearchTypeChecks(SearchType.ALLINFORMATION);
			searchControl.UpdateDisplayOrderChecks(DisplayOrder.FIRST_NAME);
			// The spinner is shown until RefreshFilter brings the list to the front after the
			// first source loads.
			ShowContactList(false);

			this.dropTargetHelper = new DropTargetHelper(this);

			// The worker runs SearchTimer_Elapsed each time UpdateSearchString triggers it.
			this.searchTimer = new SingleMindedTriggeredExecutionThread(new System.Action(SearchTimer_Elapsed), $"{nameof(ContactsDisplayMgr)}.Workerthread");
		}

		#region Control and Control-related event handlers

		/// <summary>
		/// Builds the child controls: the header holds the tool panel over the search menu, and
		/// contactsArea holds three panels that all fill it (spinner table, contact list, empty
		/// message), of which only the one brought to the front is visible. Docking works from the
		/// back of the z-order, so headerPanel, added last, docks to the top before contactsArea
		/// fills the rest, and inside the header filterControl docks above searchControl. The
		/// search menu starts disabled until RefreshFilter enables it. The spinner hands focus back
		/// to this panel when it receives it.
		/// </summary>
		private void InitializeComponent()
		{
			headerPanel = new Panel();
			searchControl = new DisplayVisibilityMenu();
			filterControl = new ContactsToolPanel();
			contactsArea = new Panel();
			tableLayoutPanel1 = new TableLayoutPanel();
			spinnerText = new Label();
			progressCircle = new CircularProgress();
			progressCircle.GotFocus += new System.EventHandler(progressCircle_GotFocus);
			emptyListPanel = new Panel();
			emptyListLabel = new Label();
			listSpacerPanel = new Panel();
			contactsPanel = new Panel();
			contactListPanel = new ContactListPanel();
			SuspendLayout();

			filterControl.Location = new Point(0, 0);
			filterControl.Dock = DockStyle.Top;
			filterControl.Name = "filterControl";
			filterControl.Height = 32;
			filterControl.TabIndex = 0;

			searchControl.Dock = DockStyle.Top;
			searchControl.Location = new Point(0, 32);
			searchControl.Height = 35;
			searchControl.Enabled = false;

			headerPanel.Controls.Add(searchControl);
			headerPanel.Controls.Add(filterControl);
			headerPanel.BackColor = Color.Transparent;
			headerPanel.Size = new Size(250, 67);
			headerPanel.Dock = DockStyle.Top;

			emptyListPanel.Dock = DockStyle.Fill;
			emptyListPanel.Controls.Add(emptyListLabel);

			contactsArea.Dock = DockStyle.Fill;
			contactsArea.Controls.Add(tableLayoutPanel1);
			contactsArea.Controls.Add(contactsPanel);
			contactsArea.Controls.Add(emptyListPanel);
			contactsArea.BackColor = ThemeSupport.ContactListBackColor;

			contactListPanel.Dock = DockStyle.Fill;

			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			tableLayoutPanel1.Controls.Add(spinnerText, 0, 0);
			tableLayoutPanel1.Controls.Add(progressCircle, 0, 1);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.RowCount = 3;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));

			spinnerText.Dock = DockStyle.Fill;
			spinnerText.TextAlign = ContentAlignment.BottomCenter;
			spinnerText.Text = string.Empty;
			spinnerText.Padding = new Padding(0, 0, 0, 5);
			spinnerText.ForeColor = ThemeSupport.ContactLabelColor;

			progressCircle.AnimationSpeed = 100;
			progressCircle.BackgroundStyle.CornerType = eCornerType.Square;
			progressCircle.Name = "progressCircle";
			progressCircle.ProgressBarType = eCircularProgressType.Dot;
			progressCircle.ProgressColor = ThemeSupport.FensatixBlue;
			progressCircle.Size = new Size(40, 40);
			progressCircle.Style = eDotNetBarStyle.StyleManagerControlled;

			listSpacerPanel.Dock = DockStyle.Top;
			listSpacerPanel.Size = new Size(250, 4);
			listSpacerPanel.BackColor = Color.Transparent;

			contactsPanel.Controls.Add(contactListPanel);
			contactsPanel.Controls.Add(listSpacerPanel);
			contactsPanel.Dock = DockStyle.Fill;

			emptyListLabel.Dock = DockStyle.Fill;
			emptyListLabel.TextAlign = ContentAlignment.MiddleCenter;
			emptyListLabel.Text = string.Empty;
			emptyListLabel.ForeColor = ThemeSupport.ContactLabelColor;

			AllowDrop = true;
			BackColor = ThemeSupport.ContactListBackColor;
			Controls.Add(contactsArea);
			Controls.Add(headerPanel);
			Dock = DockStyle.Fill;
			Location = new Point(0, 0);
			Name = "ContactsDisplayMgr";
			Size = new Size(250, 400);
			TabIndex = 0;
			ResumeLayout(false);
		}

		private void progressCircle_GotFocus(object sender, EventArgs e)
		{
			// Moves focus off the spinner onto this panel, so the spinner never keeps keyboard
			// focus.
			this.Focus();
		}

		private void HookControlEvents()
		{
			filterControl.DisplayFilterChanged += new ChangedDisplayFilterEventHandler(filter_Changed);
			filterControl.ZoomLevelChanged += new ChangedZoomLevelEventHandler(filterControl_ZoomLevelChanged);
			searchControl.SearchTextChanged += new SearchOptionsPanel.SearchTextChangedHandler(searchControl_SearchChanged);
			searchControl.DisplayOrderChanged += new ChangedDisplayOrderEventHandler(searchControl_DisplayOrderChanged);
			searchControl.DisplayVisibilityChanged += new ChangedDisplayVisibilityEventHandler(searchControl_DisplayVisiblilityChanged);
			searchControl.SearchTypeChanged += new ChangedSearchTypeEventHandler(searchControl_SearchTypeChanged);
			searchControl.SearchPrefChanged += new ChangedSearchPrefEventHandler(searchControl_SearchPrefChanged);
			filterControl.ZoomLevelChanged += new ChangedZoomLevelEventHandler(filterControl_ZoomLevelChanged);
			filterControl.NewContactRequested += new System.EventHandler(filterControl_NewContactRequested);
			filterControl.CompactViewChanged += new System.EventHandler<bool>(filterControl_CompactViewChanged);
			// Attaches the list panel's own handler through the forwarding ActiveMouseWheel event,
			// so it ends up on the panel's event.
			ActiveMouseWheel += contactListPanel.TakeMouseWheel;
		}

		private void filterControl_NewContactRequested(object sender, EventArgs e)
		{
			// A null number opens an empty form.
			NewContact(null);
		}

		/// <summary>
		/// Opens the contact form for a new contact, with the given number filled in if any, and adds what is saved.
		/// </summary>
		public void NewContact(string number)
		{
			using (var frm = new ContactEditForm())
			{
				// A given number is prefilled as an office number and also made the default
				// number.
				if (!string.IsNullOrEmpty(number))
				{
					var contact = new ContactParameters();
					contact.AddPhoneNumber(contact.DefaultNumber = new ContactPhoneNumberParameters(PhoneNumberType.OfficeNumber) { PhoneNumber = number });
					frm.PopulateFrom(contact);
				}
				if (frm.ShowDialog(FindForm()) != DialogResult.OK)
				{
					return;
				}
				FeatureUsageTracker.Instance.EnqueueFeatureUsage($"{nameof(ContactsDisplayMgr)}.{System.Reflection.MethodBase.GetCurrentMethod().Name}");
				this.contactMgr.AddAlworxBasedContact(frm.GetContactData());
				// After saving, the search box and the manager's filter are both set to the form's
				// filter string so the new contact is what the list shows.
				searchControl.SearchText = frm.ResultingFilterString;
				this.contactMgr.DoFilter(frm.ResultingFilterString);
			}
		}

		#region Contact menu

		private readonly ContactCallMenu contactMenu = new ContactCallMenu();
		private readonly ContextMenuBar contactMenuBar = new ContextMenuBar();

		/// <summary>
		/// A right click on a tile makes the contact's call menu the tile's context menu.
		/// </summary>
		private void OnContactMouseClick(object sender, MouseEventArgs e)
		{
			ContactControl control = sender as ContactControl;
			// Anything other than a right click on a tile bound to a proxy is ignored.
			if (e.Button != MouseButtons.Right || control?.ContactControlProxy == null)
			{
				return;
			}

			// Removing before adding keeps exactly one ItemClick handler on the shared menu
			// however many right clicks occur.
			contactMenu.ItemClick -= OnContactMenuItemClick;
			contactMenu.BindContact(new ContactCallAvailability(control.ContactControlProxy, Phone, null));
			contactMenu.ItemClick += OnContactMenuItemClick;
			// The menu is bound to the clicked contact and set as that tile's context menu, so
			// OnContactMenuItemClick later reads the proxy from contactMenu.
			contactMenuBar.SetContextMenuEx(control, contactMenu);
		}

		/// <summary>
		/// A double click on a tile dials the contact.
		/// </summary>
		private void OnContactDoubleClick(object sender, MouseEventArgs e)
		{
			DialContact(sender as ContactControlProxy, null);
		}

		private void DialContact(ContactControlProxy proxy, string number)
		{
			// An explicit number wins, then the contact's default number, then the first of its
			// numbers; nothing is dialed without a phone or with an empty result.
			number = number ?? proxy?.DefaultNumber?.PhoneNumber ?? proxy?.Numbers.FirstOrDefault();
			if (Phone != null && !string.IsNullOrEmpty(number))
			{
				Phone.Dial(number);
			}
		}

		/// <summary>
		/// Runs the contact menu's item: dial, favorite, details, edit, delete, a new image or a supervise mode.
		/// </summary>
		internal void OnContactMenuItemClick(object sender, EventArgs e)
		{
			BaseItem item = sender as BaseItem;
			// The proxy comes from the menu's binding set in OnContactMouseClick, not from the
			// sender.
			ContactControlProxy proxy = contactMenu.ContactControlProxy;
			if (item == null || proxy == null)
			{
				return;
			}

			switch (item.Name)
			{
				case ContactCallMenu.DialKey:
					DialContact(proxy, null);
					break;
				case ContactCallMenu.DialFromSelectionKey:
					DialContact(proxy, contactMenu.GetPhoneNumber(item.Text)?.PhoneNumber);
					break;
				case ContactCallMenu.FavoriteKey:
					proxy.ToggleFavorite();
					// Favorites can change what the filters return, so the list is refiltered
					// after a toggle.
					FilterChanged();
					break;
				case ContactCallMenu.DetailsKey:
					using (var details = new ContactDetailsForm(proxy, Fensatix.Interact.Server.FensatixServer.Instance?.ExternalPrefix))
					{
						details.ShowDialog(FindForm());
						// The details form can ask for editing; the edit form opens only after the
						// details form has closed.
						if (details.EditClicked)
						{
							EditContact(proxy, false);
						}
					}
					break;
				case ContactCallMenu.EditKey:
					EditContact(proxy, false);
					break;
				case ContactCallMenu.UpdateImageKey:
					EditContact(proxy, true);
					break;
				case ContactCallMenu.DeleteKey:
					contactMgr.RemoveFensatixBasedContact(proxy.Contact);
					break;
				case ContactCallMenu.BargeInKey:
				case ContactCallMenu.SuperviseMonitorKey:
				case ContactCallMenu.SuperviseBargeKey:
				case ContactCallMenu.SuperviseWhisperKey:	// the contact's line is supervised in the item's mode (Barge In barges), as from the call log
					// Barge In maps to SuperviseMode.Barge; for the other keys the part of the
					// name after ContactCallMenu.SuperviseKey must equal a SuperviseMode member
					// name, or Enum.Parse throws. The number follows DialContact's order except
					// that no explicit number is used.
					Phone.Supervise(proxy.DefaultNumber?.PhoneNumber ?? proxy.Numbers.FirstOrDefault(), false, item.Name == ContactCallMenu.BargeInKey
						? SuperviseMode.Barge : (SuperviseMode)Enum.Parse(typeof(SuperviseMode), item.Name.Substring(ContactCallMenu.SuperviseKey.Length)));
					break;
			}
		}

		/// <summary>
		/// Opens the contact in the contact form (at its picture for a new image) and saves the changes.
		/// </summary>
		private void EditContact(ContactControlProxy proxy, bool chooseImage)
		{
			using (var frm = new ContactEditForm())
			{
				frm.PopulateFrom(proxy.Contact);
				if (chooseImage)
				{
					// The picture chooser opens once the form is on screen, so updating the image
					// reuses the edit form.
					frm.Shown += (sender, e) => frm.ChoosePicture();
				}

				if (frm.ShowDialog(FindForm()) != DialogResult.OK)
				{
					return;
				}

				ContactParameters parameters = frm.GetContactData();
				// The original source guid is kept when there is one, so the saved data stays with
				// the source the contact came from.
				parameters.SourceGuid = proxy.Contact.OriginalSourceGuid ?? proxy.Contact.SourceGuid;
				contactMgr.ModifyContact(parameters, proxy);
			}
		}

		#endregion

		private void filterControl_ZoomLevelChanged(object sender, DensityLevel level)
		{
			// Goes through the ZoomLevel property, so the change is applied and ZoomLevelChanged
			// is raised.
			ZoomLevel = level;
		}

		private void filterControl_CompactViewChanged(object sender, bool compactView)
		{
			// The manager's compact flag is set first, because ApplyTileParameters reads
			// ContactMgr.CompactView.
			ContactMgr.SetCompactView(compactView);
			ApplyTileParameters();
		}

		private void contactMgr_SystemContactsLoaded(object sender, EventArgs e)
		{
            // Each source-load handler marks contacts initialized and refreshes for its own
            // source, so whichever source loads first brings up the list.
            ContactsInitialized = true;
            RefreshFilter(DisplayFilterType.SYSTEM);
		}

		private void contactMgr_DirectoryContactsLoaded(object sender, EventArgs e)
		{
            ContactsInitialized = true;
            RefreshFilter(DisplayFilterType.DIRECTORY);
		}

		private void contactMgr_PersonalContactsLoaded(object sender, EventArgs e)
		{
			// Personal contacts also get the current name order applied before the refresh.
			UpdateContactsDisplayOrder();
            ContactsInitialized = true;
            RefreshFilter(DisplayFilterType.PERSONAL);
		}

		private void contactMgr_ContactsUpdated(object sender, EventArgs e)
		{
			FilterChanged();
		}

		private void RefreshFilter(DisplayFilterType filterType = DisplayFilterType.ALL)
		{
			// Runs on the control's thread, since load events may come from elsewhere.
			this.InvokeIfRequired(() =>
			{
				// Only the first load of each source does the work below; a repeated or replayed
				// event returns false from MarkContactSourceLoaded and changes nothing.
				if (MarkContactSourceLoaded(filterType))
				{
					if (IsDisposed || Disposing)
					{
						return;
					}

					// The steps run in order: scroll reset, loaded and shown filters pushed to the
					// tool panel, list brought to the front, refilter, DisplayFilterChanged
					// raised, then search enabled.
					contactListPanel.ResetScrollPosition();
					filterControl.SetLoadedFilters(EnabledFilters);
					filterControl.DisplayFilters = DisplayFilters;
					ShowContactList(true);
					FilterChanged();
					OnDisplayFilterChanged();
					searchControl.Enabled = true;
				}
			});
		}

		internal void OnContactsChanged(object sender, ContactControlProxy proxy)
		{
			// Refiltering happens only for tiles without abbreviated names and only while a
			// PRESENCE filter exists and is on, since presence changes matter to that filter
			// alone.
			if (!proxy.AbbreviatedNamesVisible)
			{
				if (DisplayFilters.ContainsKey(DisplayFilterType.PRESENCE))
				{
					if (DisplayFilters[DisplayFilterType.PRESENCE])
					{
						FilterChanged();
					}
				}
			}
		}

		private void InitializeStrings()
		{
			Font labelFont = FontHelper.Instance.GetFont(FontStyle.Italic, 9.75F);

			spinnerText.Font = labelFont;
			emptyListLabel.Font = labelFont;

			// The spinner's text is a localized message; the empty-list text is set later, per
			// state, by SetEmptyListText.
			spinnerText.Text = L10N.Set("MsgID10221");
		}

		private void SetDisplayFilters()
		{
			// Four types are shown by default; PRESENCE is absent until filter_Changed adds it,
			// which is why readers check ContainsKey first.
			lock (syncRootEnabledFilters)
			{
				displayFilters.Clear();
				displayFilters.Add(DisplayFilterType.SYSTEM, true);
				displayFilters.Add(DisplayFilterType.DIRECTORY, true);
				displayFilters.Add(DisplayFilterType.MOBILE, true);
				displayFilters.Add(DisplayFilterType.PERSONAL, true);
			}

			// All sources start as not loaded; MarkContactSourceLoaded flips each one on its first
			// load event.
			EnabledFilters = new Dictionary<DisplayFilterType, bool>()
			{
				  { DisplayFilterType.SYSTEM, false },
				  { DisplayFilterType.DIRECTORY, false },
				  { DisplayFilterType.MOBILE, false },
				  { DisplayFilterType.PERSONAL, false }
			};
		}

		private bool systemEnabled = false;
		private bool directoryEnabled = false;
		private bool personalEnabled = false;

		private bool IsAnyFilterEnabled
		{
			get { return systemEnabled || directoryEnabled || personalEnabled; }
		}

		private void filter_Changed(object sender, FilterEventArgs eventArgs)
		{
			lock (syncRootEnabledFilters)
			{
				// The indexer adds the key if it is missing, so the first change of a filter not
				// set up by default, such as PRESENCE, inserts it.
				this.displayFilters[eventArgs.FilterType] = eventArgs.IsFilterEnabled;
			}

			FilterChanged();
			OnDisplayFilterChanged();
		}

		/// <summary>
		/// Returns true when the call marks a source as newly loaded, for example the first SYSTEM
		/// event sets SYSTEM true and returns true while a second returns false; other values,
		/// MOBILE included, return false and change nothing.
		/// </summary>
		private bool MarkContactSourceLoaded(DisplayFilterType d)
		{
			bool ret = false;

			switch (d)
			{
				case DisplayFilterType.ALL:
					// For ALL, the result is false only when all three sources were already
					// loaded; all three are then marked loaded.
					if (EnabledFilters[DisplayFilterType.SYSTEM] && EnabledFilters[DisplayFilterType.DIRECTORY])
					{
						ret = EnabledFilters[DisplayFilterType.PERSONAL] == false;
					}
					else
					{
						ret = true;
					}

					EnabledFilters[DisplayFilterType.PERSONAL] = EnabledFilters[DisplayFilterType.DIRECTORY] = EnabledFilters[DisplayFilterType.SYSTEM] = true;
					break;

				case DisplayFilterType.DIRECTORY:
					if (!EnabledFilters[DisplayFilterType.DIRECTORY])
					{
						EnabledFilters[DisplayFilterType.DIRECTORY] = true;
						ret = true;
					}

					break;

				case DisplayFilterType.PERSONAL:
					if (!EnabledFilters[DisplayFilterType.PERSONAL])
					{
						EnabledFilters[DisplayFilterType.PERSONAL] = true;
						ret = true;
					}

					break;

				case DisplayFilterType.SYSTEM:
					if (!EnabledFilters[DisplayFilterType.SYSTEM])
					{
						EnabledFilters[DisplayFilterType.SYSTEM] = true;
						ret = true;
					}

					break;
			}

			return ret;
		}

		private void searchControl_SearchPrefChanged(object sender, SearchPref searchPref)
		{
			ActiveSearchPref = searchPref;
		}

		private void searchControl_SearchTypeChanged(object sender, SearchType searchType)
		{
			ActiveSearchType = searchType;
		}

		private void searchControl_DisplayVisiblilityChanged(object sender, DisplayVisibility visibility)
		{
			DisplayVisibility = visibility;
		}

		private void searchControl_DisplayOrderChanged(object sender, DisplayOrder order)
		{
			DisplayOrder = order;
		}

		private void searchControl_SearchChanged(object sender, string searchText)
		{
			// a typed search replaces the filter left by a new contact
			ContactMgr.DoFilter(string.Empty);
			// Typed text reaches the list through the same worker path as filter changes.
			UpdateSearchString(searchText);

			FeatureUsageTracker.Instance.EnqueueFeatureUsage("ContactsAreaSearchString", () => true, 1);
		}

		private void UpdateSearchString(string searchText)
		{
			this.pendingSearchString = searchText;
			searchTimer.TriggerExecution();
		}

		private void SearchTimer_Elapsed()
		{
			// The current list is copied so the loop works on a fixed set even if FilterChanged
			// replaces FilteredList meanwhile.
			List<ContactControlProxy> filteredList = FilteredList?.ToList();
			// Null pending text becomes empty, which shows every filtered contact unbolded.
			SearchString = string.IsNullOrEmpty(pendingSearchString) ? string.Empty : pendingSearchString;
			if (filteredList == null)
			{
				Trace.Instance.Error("There was no list to filter");
				return;
			}
			List<ContactControlProxy> searchItems = new List<ContactControlProxy>();
			foreach (ContactControlProxy filteredItem in filteredList)
			{
				if (String.IsNullOrEmpty(SearchString))
				{
					searchItems.Add(filteredItem);
					filteredItem.UnboldStrings();
					continue;
				}

				List<string> searchStrings = new List<string>();
				// The search type picks the fields that are searched: for example WORKPHONENUMBER
				// searches only the work number, while ALLINFORMATION adds names, station and
				// typed numbers, email, every phone number, fax and voicemail.
				if (this.ActiveSearchType == SearchType.Name || this.ActiveSearchType == SearchType.ALLINFORMATION)
				{
					searchStrings.Add(filteredItem.FirstName);
					searchStrings.Add(filteredItem.LastName);
					searchStrings.Add(filteredItem.DisplayName);
				}

				if (this.ActiveSearchType == SearchType.PHONENUMBER || this.ActiveSearchType == SearchType.ALLINFORMATION)
				{
					searchStrings.Add(filteredItem.StationNumber);
					searchStrings.Add(filteredItem.PhoneTypeNumber);
				}
				else if (this.ActiveSearchType == SearchType.WORKPHONENUMBER)
				{
					searchStrings.Add(filteredItem.Numbers.Work);
				}
				else if (this.ActiveSearchType == SearchType.MOBILEPHONENUMBER)
				{
					searchStrings.Add(filteredItem.Numbers.Mobile);
				}

				if (this.ActiveSearchType == SearchType.EMAIL || this.ActiveSearchType == SearchType.ALLINFORMATION)
				{
					searchStrings.Add(filteredItem.EmailAddress);
				}

				if (this.ActiveSearchType == SearchType.PHONENUMBER || this.ActiveSearchType == SearchType.ALLINFORMATION)
				{
					searchStrings.AddRange(filteredItem.PhoneNumbers);
					// Fax and voicemail are added only when present, so empty values never take
					// part in the search.
					ReadonlyContactPhoneNumberData faxNumber = filteredItem.FaxNumber;
					string phoneNumber = faxNumber?.PhoneNumber;
					if (!string.IsNullOrEmpty(phoneNumber))
					{
						searchStrings.Add(phoneNumber);
					}

					if (!string.IsNullOrEmpty(filteredItem.VoicemailNumber))
					{
						searchStrings.Add(filteredItem.VoicemailNumber);
					}
				}

				// The preference decides how SearchString is matched against the fields; the
				// results drive the bolding of matched text.
				List<SearchResultInfo> search = SearchResultInfo.GetSearchResults(SearchString, searchStrings, searchPref);

				// Contacts that don't match are left out and their earlier bolding cleared, so
				// stale highlights don't remain when they appear again later.
				if(!search.Any())
				{
					filteredItem.UnboldStrings();
					continue;
				}

				searchItems.Add(filteredItem);
				filteredItem.BoldStringsToMatch(search);
			}

			// Any match shows the list with just the matches; with none, the empty panel shows a
			// message picked by GetListDisplayState.
			if(searchItems.Count > 0)
			{
				UpdateListState(false, ListDisplayState.Idle);
				contactListPanel.SetContacts(searchItems);
				return;
			}

			ListDisplayState state = GetListDisplayState();
			UpdateListState(true, state);
		}

		private ListDisplayState GetListDisplayState()
		{
			ListDisplayState state = ListDisplayState.Idle;
			// The order of checks matters: all filters off gives Filtered, then an active PRESENCE
			// filter gives Searching, then an empty search gives Empty, else NoMatches. For
			// example the text "zz" with SYSTEM on and no PRESENCE key gives NoMatches.
			if (!DisplayFilters.Any(kvp => kvp.Value))
			{
				state = ListDisplayState.Filtered;
			}
			else if (DisplayFilters.Keys.Contains(DisplayFilterType.PRESENCE) && DisplayFilters[DisplayFilterType.PRESENCE])
			{
				state = ListDisplayState.Searching;
			}
			else if (string.IsNullOrEmpty(SearchString))
			{
				state = ListDisplayState.Empty;
			}
			else
			{
				state = ListDisplayState.NoMatches;
			}

			return state;
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			// The effect starts as None and is raised to Move only by SetImplicitPromotion.
			drgevent.Effect = DragDropEffects.None;
			Point dragPosition = new Point(drgevent.X, drgevent.Y);

			SetDropTarget(drgevent);

			// Only a left-button drag can get the Move effect here.
			if (GetMouseButtons(drgevent) == MouseButtons.Left)
			{
				SetImplicitPromotion(drgevent, dragPosition);
			}

			contactListPanel.ShowDropIndicator(dragPosition);

			base.OnDragEnter(drgevent);
		}

		private void SetImplicitPromotion(DragEventArgs e, Point dragPosition)
		{
			// Move is allowed only over a tile with a proxy, when the dragged call can be
			// retrieved for that contact and at least one of its numbers can be dialed.
			if (!(contactListPanel.GetProxyAt(dragPosition) is ContactControlProxy proxy))
			{
				return;
			}

			ContactCallAvailability callAvailability = new ContactCallAvailability(proxy, this.Phone, GetCallEntryControl(e)?.Call);
			if (!callAvailability.CanRetrieveCall())
			{
				return;
			}

			if (IsValidTransferOrConferenceTarget(proxy))
			{
				e.Effect = DragDropEffects.Move;
			}
		}

		private bool IsValidTransferOrConferenceTarget(ContactControlProxy proxy)
		{
			return proxy.PhoneNumbers.Any(number => Phone.CanDial(number));
		}

		private static MouseButtons GetMouseButtons(DragEventArgs e)
		{
			// Bit 1 of KeyState is the left mouse button; any other state, including no button, is
			// reported as Right.
			if ((e.KeyState & 1) == 0)
			{
				return MouseButtons.Right;
			}

			return MouseButtons.Left;
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			// Drags that do not carry a call entry control are ignored entirely, including the
			// base handler.
			if (drgevent.Data == null || !drgevent.Data.GetDataPresent(typeof(FrameworkCallEntryControl)))
			{
				return;
			}

			drgevent.Effect = DragDropEffects.Move;

			Point dragPosition = new Point(drgevent.X, drgevent.Y);

			SetDropTarget(drgevent);

			if (GetMouseButtons(drgevent) == MouseButtons.Left)
			{
				SetImplicitPromotion(drgevent, dragPosition);
			}

			contactListPanel.ShowDropIndicator(dragPosition);
			// Dragging near the list's edge scrolls it so tiles off screen can be reached.
			contactListPanel.SetEdgeAutoScroll(dragPosition);

			base.OnDragOver(drgevent);
		}

		private static FrameworkCallEntryControl GetCallEntryControl(DragEventArgs e)
		{
			return e.Data.GetData(typeof(FrameworkCallEntryControl)) as FrameworkCallEntryControl;
		}

		protected override void OnDragLeave(EventArgs e)
		{
			// The drag image, drop indicator and edge scrolling are all cleared when the pointer
			// leaves.
			dropTargetHelper.HideDragImage();
			contactListPanel.ClearDropIndicator();
			contactListPanel.ResetEdgeScroll();
			base.OnDragLeave(e);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			contactListPanel.ClearDropIndicator();
			contactListPanel.ResetEdgeScroll();
			// The target is recomputed at the drop point, so the proxy is the tile under the
			// pointer then, or null when dropped off any tile.
			SetDropTarget(drgevent);

			var proxy = dropTargetHelper.DropTarget as ContactControlProxy;

			// The handler is copied to a local first so it cannot become null between the check
			// and the call.
			var cmd = DroppedOnDropTarget;
			if (cmd != null)
			{
				ContactDragDropEventArgs operation = new ContactDragDropEventArgs
				{
					Call = GetCallEntryControl(drgevent)?.Call
				};
				operation.Proxy = proxy;
				operation.CallCommand = dropTargetHelper.GetCallCommandIndex(proxy);
				operation.X = drgevent.X;
				operation.Y = drgevent.Y;
				cmd(this, operation);
			}

			// The drop target is cleared after listeners run, so they can still read it.
			dropTargetHelper.ClearDropTarget();
			base.OnDragDrop(drgevent);
		}

		internal void SetListCursor(Cursor cursor)
		{
			contactListPanel.Cursor = cursor;
		}

		#endregion

		#region Overrides / Overloads

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// OR keeps every style set by the base class.
				cp.ExStyle |= 0x02000000; // NOTE: This eliminates screen flicker when controls are moved
				return cp;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!IsDisposed)
				{
					// The spinner's animation is stopped before the spinner is hidden and
					// disposed.
					if (progressCircle.IsRunning)
					{
						progressCircle.IsRunning = false;
					}

					progressCircle.Hide();
					progressCircle.Dispose();

					dropTargetHelper?.Dispose();

					// Stops the search worker so it no longer runs SearchTimer_Elapsed against
					// disposed controls.
					searchTimer.Stop();

					base.Dispose(disposing);
				}
			}
		}

		#endregion

		#region Control layout / UI

		private void ShowContactList(bool isActive)
		{
            // True brings the contact list in front of the spinner and stops its animation; false
            // starts the spinner and brings it in front.
            if (isActive)
			{
				contactsPanel.BringToFront();
				progressCircle.IsRunning = false;
				return;
			}

			progressCircle.IsRunning = true;
			tableLayoutPanel1.BringToFront();
		}

		private void UpdateListState(bool showEmptyList, ListDisplayState listState = ListDisplayState.Idle)
		{
			// BeginInvoke queues the update on the control's thread without waiting, since
			// SearchTimer_Elapsed calls this from its worker.
			this.BeginInvokeIfRequired(() =>
			{
				if (showEmptyList)
				{
					SetEmptyListText(listState);
					emptyListPanel.BringToFront();
					return;
				}

				ShowContactList(true);
			});
		}

		private void SetEmptyListText(ListDisplayState state)
		{
			// Idle and any unlisted state leave the label empty.
			string newText = string.Empty;
			switch (state)
			{
				case ListDisplayState.NoMatches:
					newText = L10N.Set("MsgID21944");
					break;

				case ListDisplayState.Empty:
					newText = L10N.Set("MsgID21946");
					break;

				case ListDisplayState.Searching:
					newText = L10N.Set("MsgID21945");
					break;

				case ListDisplayState.Filtered:
					newText = L10N.Set("MsgID21947");
					break;

				default:
					break;
			}

			emptyListLabel.Text = newText;
		}

		#endregion

		#region Workspace directory user drag/drop and refreshing

		/// <summary>
		/// Tracks the current drop target and the phone and input settings used when drops become
		/// call commands.
		/// </summary>
		private readonly DropTargetHelper dropTargetHelper;

		private void SetDropTarget(DragEventArgs drgevent)
		{
			// Resolves the tile under the drag position; the target is null when none is there.
			ContactControlProxy dropTarget = contactListPanel.GetProxyAt(
				new Point(drgevent.X, drgevent.Y)) as ContactControlProxy;

			dropTargetHelper.SetDropTarget(drgevent, dropTarget);
		}

		public IEnumerable<DropTargetContainer> GetDropTargetContainers()
		{
			// The helper receives the rule-filtered contacts, before its own FilterList step
			// applied in GetFilteredList.
			return FilterByRules();
		}

		public void UpdateList()
		{
			// Outside callers refilter through the same path as filter changes, which also re-runs
			// the current search.
			FilterChanged();
		}

		#endregion

		#region Search Timing functionality

		/// <summary>
		/// UpdateSearchString triggers this worker, which runs SearchTimer_Elapsed with the latest
		/// pending text; Dispose stops it.
		/// </summary>
		private readonly SingleMindedTriggeredExecutionThread searchTimer;

		#endregion

		/// <summary>
		/// Data sent with DroppedOnDropTarget: the dragged call, the tile's proxy (null when
		/// dropped off any tile), the helper's call command for that proxy and the drop position
		/// from the drag event.
		/// </summary>
		public class ContactDragDropEventArgs : EventArgs
		{
			public Call Call { get; set; }

			public ContactControlProxy Proxy { get; set; }

			public CallCmdIndex CallCommand { get; set; }

			public int X { get; set; }

			public int Y { get; set; }
		}
	}
}
