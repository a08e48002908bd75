using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Utility;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Utility;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The list of parked calls of the parked calls bar: one <see cref="ParkedCallEntry"/> a parking orbit that
    /// holds a call, filtered by the bar's filter ("parked by me") and search text; a retrieve click or a double
    /// click on an entry retrieves the call to the user's phone.
    /// </summary>
    public class ParkedCallsDisplayMgr : PanelEx
    {
        private readonly object entriesLock = new object();
        private readonly List<ParkedCallEntry> entries = new List<ParkedCallEntry>();
        private readonly List<ParkedCallEntry> shownEntries = new List<ParkedCallEntry>();
        private ParkedCallsFilterType filterType = ParkedCallsFilterType.NoFilter;
        private string searchText = string.Empty;
        private Phone.Phone phone;
        private ContactsMgr contactsMgr;
        private ParkedCallsHelper parkedCallsHelper;

        /// <summary>The number of parked calls changed.</summary>
        public event EventHandler ParkedCountChanged;

        /// <summary>The number of parked calls shown (after filtering) changed.</summary>
        public event EventHandler<int> UpdateFilteredCount;

        protected ParkedCallsDisplayMgr()
        {
            AutoScroll = true;
        }

        public static ParkedCallsDisplayMgr CreateInstance()
        {
            return new ParkedCallsDisplayMgr();
        }

        /// <summary>Debug builds trace every parked call update.</summary>
        public bool IsDebugBuild { get; set; }

        public Phone.Phone Phone
        {
            get { return phone; }
            set
            {
                phone = value;
                parkedCallsHelper = null;
            }
        }

        public ContactsMgr ContactsMgr
        {
            get { return contactsMgr; }
            set
            {
                contactsMgr = value;
                parkedCallsHelper = null;
            }
        }

        /// <summary>The mouse and keyboard settings of dragging a parked call to a transfer.</summary>
        public KeyboardAndMouseConfigurationElement TransferParkedConfig { get; set; }

        private ParkedCallsHelper Helper
        {
            get { return parkedCallsHelper ?? (parkedCallsHelper = new ParkedCallsHelper(phone, contactsMgr)); }
        }

        /// <summary>
        /// A parking orbit changed: a parked call is added or updated, an emptied orbit leaves the list.
        /// </summary>
        public void AddUpdateParkedCall(ParkingOrbit orbit, BLFState state)
        {
            if (orbit == null)
            {
                return;
            }

            if (IsDebugBuild)
            {
                Trace.Instance.TraceVerbose(string.Format("ParkedCallsDisplayMgr: orbit {0} state {1} from {2} for {3}", orbit.UniqueId, state, orbit.CidNumber, orbit.ParkedForExtension));
            }

            if (string.IsNullOrEmpty(orbit.Extension))
            {
                // the orbit's number is in the server's orbit list, the BLF status names only its node
                orbit.Extension = Fensatix.Interact.Server.FensatixServerImpl.Instance.Config.GetObjects(Fensatix.Interact.Server.ServerConfigEnums.ParkingOrbits)?
                    .OfType<ParkingOrbit>().FirstOrDefault(o => o.ID.Equals(orbit.ID))?.Extension;
            }

            bool countChanged = false;
            lock (entriesLock)
            {
                ParkedCallEntry existing = entries.FirstOrDefault(entry => entry.Orbit.UniqueId == orbit.UniqueId);
                if (state == BLFState.Parked)
                {
                    if (existing == null)
                    {
                        var entry = new ParkedCallEntry(orbit);
                        entry.RetrieveClick += OnRetrieveRequested;
                        entry.DoubleClick += OnRetrieveRequested;
                        entries.Add(entry);
                        countChanged = true;
                    }
                    else
                    {
                        existing.Orbit = orbit;
                    }
                }
                else if (existing != null)
                {
                    existing.RetrieveClick -= OnRetrieveRequested;
                    existing.DoubleClick -= OnRetrieveRequested;
                    entries.Remove(existing);
                    countChanged = true;
                }
            }

            if (countChanged)
            {
                ParkedCountChanged?.Invoke(this, EventArgs.Empty);
            }
            PerformRefresh();
        }

        /// <summary>Shows only the parked calls that match the search text.</summary>
        public void SetTextMessage(string text)
        {
            searchText = text ?? string.Empty;
            PerformRefresh();
        }

        /// <summary>Shows all parked calls, or only those parked by the user.</summary>
        public void DisplayFilterType(ParkedCallsFilterType type)
        {
            filterType = type;
            PerformRefresh();
        }

        /// <summary>Lays the list out again with the current filter and search text.</summary>
        public void PerformRefresh()
        {
            this.InvokeIfRequired(RefreshDisplay);
        }

        private void RefreshDisplay()
        {
            List<ParkedCallEntry> visible;
            lock (entriesLock)
            {
                visible = entries.Where(IsShown).OrderBy(entry => entry.Orbit.Time).ToList();
            }

            SuspendLayout();
            foreach (ParkedCallEntry hidden in shownEntries.Except(visible).ToList())
            {
                if (hidden.HasControl())
                {
                    Controls.Remove(hidden.GetControl());
                }
                hidden.DisposeControl();
            }

            int top = AutoScrollPosition.Y;
            foreach (ParkedCallEntry entry in visible)
            {
                entry.ActualTop = top;
                Control control = entry.GetControl();
                control.Width = ClientSize.Width;
                if (!Controls.Contains(control))
                {
                    Controls.Add(control);
                }
                ApplySearchHighlight(entry);
                top += control.Height;
            }
            ResumeLayout(true);

            bool filteredCountChanged = visible.Count != shownEntries.Count;
            shownEntries.Clear();
            shownEntries.AddRange(visible);
            if (filteredCountChanged)
            {
                UpdateFilteredCount?.Invoke(this, visible.Count);
            }
        }

        private bool IsShown(ParkedCallEntry entry)
        {
            if (phone != null)
            {
                if (!Helper.ShouldBeShownBasedOnParkedByMeFilter(entry, filterType) || !Helper.ShouldBeShownBasedOnParkListFilterFromHpg(entry))
                {
                    return false;
                }
            }

            return searchText.Length == 0 || SearchableTexts(entry).Any(text => text.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        private static IEnumerable<string> SearchableTexts(ParkedCallEntry entry)
        {
            ParkingOrbit orbit = entry.Orbit;
            return new[] { orbit.CidName, orbit.CidNumber, orbit.ParkedForName, orbit.ParkedForExtension, orbit.Extension }
                .Where(text => !string.IsNullOrEmpty(text));
        }

        private void ApplySearchHighlight(ParkedCallEntry entry)
        {
            if (searchText.Length == 0)
            {
                entry.ClearSearchMatches();
                return;
            }

            var matches = SearchableTexts(entry)
                .Where(text => text.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                .Select(text => new SearchResultInfo(text, new[] { searchText }))
                .ToList();
            entry.HighlightMatches(matches);
        }

        private void OnRetrieveRequested(object sender, EventArgs e)
        {
            var entry = sender as ParkedCallEntry;
            if (entry == null || phone == null)
            {
                return;
            }
            phone.RetrieveParkedCall(entry.Orbit);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            foreach (Control control in Controls)
            {
                control.Width = ClientSize.Width;
            }
        }
    }
}
