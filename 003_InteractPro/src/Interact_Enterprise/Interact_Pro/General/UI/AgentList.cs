/*
 * Shows the agents of one queue as rows in a details-mode list view and keeps those rows current.
 * InitializeData creates an AgentListItem for each QueueAgent, keys it by the agent's Fensatix id,
 * and subscribes to the agent's UpdateRefresh and UpdatePoll events and to a shared one-second
 * tick. Agent events are passed to the UI thread with BeginInvoke and redraw that agent's whole
 * row. Each tick redraws only the state-info cell of every row, through a synchronous Invoke.
 * UpdateAgents and Dispose undo these subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Fensatix.Interact.Data;
using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
    public class AgentList : FensatixList
    {
        /// <summary>
        /// Row wrappers keyed by GetFensatixId. Agent events find the row to redraw through this
        /// key, so ids must be unique within one call of InitializeData.
        /// </summary>
        Dictionary<string, AgentListItem> agentItems;

        /// <summary>
        /// InitializeComponent must run first because it creates the column headers that
        /// InitializeDisplay relabels and aligns.
        /// </summary>
        public AgentList()
        {
            InitializeComponent();

            agentItems = new Dictionary<string, AgentListItem>();

            InitializeDisplay();
            InitializeLanguage();
        }

        ColumnHeader firstName;
        ColumnHeader lastName;
        ColumnHeader agentId;
        ColumnHeader state;
        ColumnHeader logonTime;

        int queueIndex = 0;
        /// <summary>
        /// The queue this list shows. UpdateRefresh events for other queues are ignored, and each
        /// row reads the agent's state tracker for this index.
        /// </summary>
        int QueueIndex
        {
            get { return queueIndex; }
            set { queueIndex = value; }
        }

        /// <summary>
        /// Only Tick locks on this object, so two ticks never refresh the rows at the same time.
        /// </summary>
        object _lockObject = new object();

        /// <summary>
        /// If an id repeats, Dictionary.Add throws after that agent's row is already in Items, and
        /// no later agent is added. Calling this again without UpdateAgents would add a second Tick
        /// handler.
        /// </summary>
        public void InitializeData(int queueIndex, List<QueueAgent> agents)
        {
            Font listFont = FontHelper.Instance.GetFont(FontStyle.Bold, 8.25f);
            QueueIndex = queueIndex;

            foreach ( QueueAgent agent in agents )
            {
                AgentListItem agentItem = new AgentListItem(queueIndex, agent);
                Items.Add(agentItem.DisplayItem);

                agentItems.Add(agent.GetFensatixId(), agentItem);
                agent.UpdateRefresh += _eventAgentUpdated;
                agent.UpdatePoll += _eventAgentServiceUpdated;
            }

            Server.QueueManager.Instance.AddQueueAndAgentEvents(this, queueIndex);

            SetupEvents();
        }

        /// <summary>
        /// Lists the agents of the queue anew.
        /// </summary>
        public void UpdateAgents(int queueIndex, List<QueueAgent> agents)
        {
            // The tick is unhooked first because InitializeData hooks it again. Skipping this step
            // would leave two Tick handlers running.
            TeardownEvents();
            foreach ( AgentListItem agentItem in agentItems.Values )
            {
                agentItem.Agent.UpdateRefresh -= _eventAgentUpdated;
                agentItem.Agent.UpdatePoll -= _eventAgentServiceUpdated;
            }
            agentItems.Clear();
            Items.Clear();

            QueueIndex = queueIndex;
            InitializeData(queueIndex, agents);
        }

        /// <summary>
        /// With rows, the height is the bottom edge of the last row plus 8 pixels, so a last row
        /// ending at 120 gives 128. With no rows, it is 8.
        /// </summary>
        internal void UpdateHeight(EventArgs e)
        {
            if ( Items.Count > 0 )
            {
                Height = Items[Items.Count - 1].Bounds.Bottom + 8;
            }
            else
            {
                Height = 8;
            }

            ResizeLastColumn();
        }

        internal override void ResizeLastColumn()
        {
            // In WinForms a width of -2 sizes the column automatically, and for the last column it
            // fills the remaining width.
            Columns[Columns.Count - 1].Width = -2;
        }

        protected override void Dispose(bool disposing)
        {
            // Unhooks the tick and every agent's events, so the shared counter and the agents stop
            // calling back into this list.
            base.Dispose(disposing);

            TeardownEvents();
            foreach ( AgentListItem agentItem in agentItems.Values )
            {
                agentItem.Agent.UpdateRefresh -= _eventAgentUpdated;
                agentItem.Agent.UpdatePoll -= _eventAgentServiceUpdated;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Mouse-wheel messages get a zero result and never reach the base list view, so the
            // wheel does not scroll this list. An exception from any other message is marked
            // through DMV as a non-fatal error, traced, and followed by DMV.Restart.
            const int WM_MOUSEWHEEL = 0x020A;
            if ( m.Msg == WM_MOUSEWHEEL )
            {
                m.Result = IntPtr.Zero;
            }
            else
            {
                try
                {
                    base.WndProc(ref m);
                }
                catch ( Exception ex )
                {
                    DMV.MarkVehicle(ex, DMV.VehicleCause.NonFatalError, null);
                    Trace.Instance.Write(ex);
                    DMV.Restart();
                }
            }
        }

        private void _eventAgentUpdated(object sender, AgentUpdateInfo e)
        {
            // Only UpdateRefresh events for this list's queue redraw a row. UpdatePoll events,
            // handled below, are not filtered by queue.
            if ( QueueIndex == e.QueueIndex )
            {
                AgentUpdate(e);
            }
        }

        private void _eventAgentServiceUpdated(object sender, AgentUpdateInfo e)
        {
            AgentUpdate(e);
        }

        private void AgentUpdate(AgentUpdateInfo e)
        {
            try
            {
                QueueAgent qAgent = e.Agent;
                // An update with no agent or an empty id is dropped, since no row can be keyed by
                // it.
                if ( string.IsNullOrEmpty(qAgent?.GetFensatixId()) )
                {
                    return;
                }

                // BeginInvoke queues the redraw on the UI thread and returns at once. The lookup
                // runs there, so an agent whose row is gone by then is skipped.
                this.BeginInvoke((Action)(() =>
                {
                    if ( agentItems.TryGetValue(qAgent.GetFensatixId(), out AgentListItem item) )
                    {
                        item.UpdateDisplay();
                    }
                }));
            }
            catch ( Exception ex )
            {
                Trace.Instance.Write(ex);
            }
        }

        /// <summary>
        /// Creates five headers in this order: first name, last name, display name, state, logon
        /// time. InitializeDisplay replaces their placeholder texts and changes the 139 width to
        /// 100.
        /// </summary>
        private void InitializeComponent()
        {
            firstName = new ColumnHeader();
            agentId = new ColumnHeader();
            lastName = new ColumnHeader();
            logonTime = new ColumnHeader();
            state = new ColumnHeader();
            SuspendLayout();
            //
            // firstName
            //
            firstName.Text = "m_Firstname";
            //
            // lastName
            //
            lastName.Text = "m_Lastname";
            //
            // agentId
            //
            agentId.Text = "m_Dispname";
            //
            // state
            //
            state.Text = "m_State";
            //
            // logonTime
            //
            logonTime.Text = "m_logon_time";
            logonTime.Width = 139;
            //
            // Columns
            //
            Columns.AddRange(new ColumnHeader[] { firstName, lastName, agentId, state, logonTime });
            //
            // AgentList
            //
            BorderStyle = BorderStyle.None;
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
            UseCompatibleStateImageBehavior = false;
            View = View.Details;
            ResumeLayout(false);

        }

        private void InitializeDisplay()
        {
            firstName.Text = Resources.Strings.m_Firstname;
            lastName.Text = Resources.Strings.m_Lastname;
            agentId.Text = Resources.Strings.m_Dispname;
            state.Text = Resources.Strings.m_State;
            logonTime.Text = Resources.Strings.m_logon_time;

            logonTime.Width = 100;

            // Columns 0 to 2 are left aligned and column 3 is centered. Column 4 keeps its default
            // alignment.
            Columns[0].TextAlign = HorizontalAlignment.Left;
            Columns[1].TextAlign = HorizontalAlignment.Left;
            Columns[2].TextAlign = HorizontalAlignment.Left;
            Columns[3].TextAlign = HorizontalAlignment.Center;
        }

        private void InitializeLanguage()
        {
        }

        private void SetupEvents()
        {
            GlobalOneSecondCounter.Instance.Tick += new EventHandler(Tick);
        }

        private void TeardownEvents()
        {
            GlobalOneSecondCounter.Instance.Tick -= new EventHandler(Tick);
        }

        private void Tick(object sender, EventArgs e)
        {
            object l = _lockObject;

            lock (l)
            {
                RefreshDisplayTick();
            }
        }

        private void RefreshDisplayTick()
        {
            try
            {
                // Invoke blocks until the refresh finishes on the UI thread, so the lock covers
                // the whole refresh. Other errors are only traced.
                this.Invoke((Action)(() => UpdateAllAgentsDisplayState()));
            }
            catch ( System.Threading.ThreadAbortException )
            {
            }
            catch ( Exception ex )
            {
                Trace.Instance.Write(ex);
            }
        }

        private void UpdateAllAgentsDisplayState()
        {
            // Each second only sub item 3 of every row is refreshed. The other cells change only
            // on agent events.
            foreach ( AgentListItem agentListItem in agentItems.Values )
            {
                agentListItem.RefreshStatus();
            }
        }

        /// <summary>
        /// Pairs one QueueAgent with the ListViewItem that shows it. The constructor builds the
        /// item before setting fonts, because InitializeDisplay needs DisplayItem to exist.
        /// </summary>
        private class AgentListItem
        {
            ListViewItem displayItem;

            public AgentListItem(int queueIndex, QueueAgent agent)
            {
                Agent = agent;
                QueueIndex = queueIndex;

                InitializeData();
                InitializeDisplay();
            }

            internal ListViewItem DisplayItem
            {
                get { return displayItem; }
                set { displayItem = value; }
            }

            int queueIndex;
            private int QueueIndex
            {
                get { return queueIndex; }
                set { queueIndex = value; }
            }

            QueueAgent agent;
            internal QueueAgent Agent
            {
                get { return agent; }
                set { agent = value; }
            }

            /// <summary>
            /// Rewrites all five cells in the order InitializeData builds them: first name, the
            /// state name from GetLogonTime, its busy reason text, the tracker's info string, and
            /// the display state color string.
            /// </summary>
            internal void UpdateDisplay()
            {
                string logonTime = GetLogonTime(out string state);

                DisplayItem.SubItems[0].Text = this.Agent.UserFirstname;
                DisplayItem.SubItems[1].Text = logonTime;
                DisplayItem.SubItems[2].Text = state;

                RefreshStatus();

                DisplayItem.SubItems[4].Text = Strings.GetDisplayStateColor(this.Agent, this.QueueIndex);
            }

            internal void RefreshStatus()
            {
                DisplayItem.SubItems[3].Text = GetAgentStateProcessed();
            }

            private string GetAgentStateProcessed()
            {
                AgentStateTracker agentStateTracker = this.Agent.GetAgentStateTracker(this.QueueIndex);

                // Gives an empty string when the agent has no tracker for this queue or its info
                // string is null.
                return agentStateTracker?.CurrentState.InfoString ?? string.Empty;
            }

            private void InitializeData()
            {
                string state;
                string logonTime = GetLogonTime(out state);

                DisplayItem = new ListViewItem(new string[]
                    {
                        Agent.UserFirstname, 
                        logonTime,
                        state,
                        GetAgentStateProcessed(),
                        Strings.GetDisplayStateColor(this.Agent, this.QueueIndex)
                    });
            }

            private void InitializeDisplay()
            {
                Font itemFont = FontHelper.Instance.GetFont(FontStyle.Bold, 8.25f);

                DisplayItem.Font = itemFont;

                foreach ( ListViewItem.ListViewSubItem subItem in DisplayItem.SubItems )
                {
                    subItem.Font = itemFont;
                }
            }

            /// <summary>
            /// Returns a localized state name for the agent in this queue and puts any busy reason
            /// into state, which otherwise stays empty. With no tracker the agent counts as logged
            /// off. For example, an Idle agent returns the ready text with an empty state. A Busy
            /// agent starts from the busy text, which Reason.ToDisplayString may replace through
            /// its ref parameter before it returns the reason text.
            /// </summary>
            private string GetLogonTime(out string state)
            {
                state = string.Empty;
                string stateName;

                AgentStateTracker agentStateTracker = this.Agent.GetAgentStateTracker(this.QueueIndex);
                if ( agentStateTracker != null )
                {
                    switch (agentStateTracker.CurrentState.PrimaryState.State)
                    {
                        case AgentStateEnum.Busy:
                            stateName = Resources.Strings.m_liu_state_busy;
                            state = agentStateTracker.CurrentState.PrimaryState.Reason.ToDisplayString(ref stateName);
                            break;
                        case AgentStateEnum.Idle:
                            stateName = Resources.Strings.m_liu_state_ready;
                            break;
                        case AgentStateEnum.LoggedOut:
                            stateName = Resources.Strings.m_liu_state_logged_off;
                            break;
                        case AgentStateEnum.Wrapup:
                            stateName = Resources.Strings.m_liu_state_wrapup;
                            break;
                        default:
                            stateName = Resources.Strings.m_liu_state_unknown;
                            break;
                    }
                }
                else
                {
                    stateName = Resources.Strings.m_liu_state_logged_off;
                }

                return stateName;
            }
        }
    }
}
