/*
 * Shows one row per visible queue in a single-column table panel, keeps each row's kind and look
 * in step with queue updates, and sums all rows into one alert level. The constructor builds only
 * the empty layout; Initialize must then be called to fill rows from QueueManager.VisibleQueues,
 * subscribe to QueueUpdate, request a notify of every queue and wire the shared context menu. Each
 * update goes to OnQueueUpdated, which may swap the row's kind, refreshes its renderer, recomputes
 * Alert and asks the status bar to refresh its title. The id-to-row map and the row counter are
 * the shared state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Utility;
using Singletons;
using Fensatix.Interact.UI.Invoke;

namespace Fensatix.Interact.UI
{
    public class StatusDisplay : TableLayoutPanel
    {
        /// <summary>
        /// Keyed by queue Id; OnQueueUpdated only redraws queues found here, and a kind swap
        /// overwrites the value in place.
        /// </summary>
        private Dictionary<int, QueueEntry> _queues;
        private StatusBar _statusBar;

        private int _rowIndex = 0;

        private int RowIndex { get => _rowIndex; set => _rowIndex = value; }

        /// <summary>
        /// Post-increment: the first read yields 0 and the next yields 1, giving each new row the
        /// next table row.
        /// </summary>
        private int NextRowIndex
        {
            get
            {
                return RowIndex++;
            }
        }

        /// <summary>
        /// Written only by OnQueueUpdated.
        /// </summary>
        private AlertType _alert;

        private IContainer components;

        /// <summary>
        /// One menu serves every row; SetQueueInfo retargets it before it is shown.
        /// </summary>
        private readonly QueueContextMenu _contextMenuStrip = new QueueContextMenu();

        public AlertType Alert { get => _alert; private set => _alert = value; }

        /// <summary>
        /// Red maps to Alerting; None and Yellow map to Monitoring, so LicenseExceeded is never
        /// returned here.
        /// </summary>
        public DisplayEnum Display { get => Alert == AlertType.Red ? DisplayEnum.Alerting : DisplayEnum.Monitoring; }

        /// <summary>
        /// statusBar may be null, since OnQueueUpdated calls it through a null-conditional.
        /// </summary>
        public StatusDisplay(StatusBar statusBar)
        {
            _statusBar = statusBar;

            InitializeComponents();

            _queues = new Dictionary<int, QueueEntry>();
        }

        public void Initialize()
        {
            var mgr = Fensatix.Interact.Server.QueueManager.Instance;

            var queueData = mgr.VisibleQueues;

            Trace.Instance.Command(string.Format("Queue count: {0}", queueData.Count));

            // With no visible queues no rows are built, but the subscriptions below are still
            // made.
            if (queueData.Count > 0)
            {
                // Resets the row counter so the first new row goes to row 0.
                ClearEntries();
                SuspendLayout();
                queueData.ForEach(mgmt_info =>
                {
                    var entry = CreateEntry(mgmt_info);
                    Controls.Add(entry, 0, NextRowIndex);

                    // Dictionary.Add throws on a duplicate Id.
                    _queues.Add(mgmt_info.Id, entry);

                    entry.SizeChanged += entry_SizeChanged;
                });

                ResumeLayout(false);

                // The panel is docked to the top, so its height is fitted to the preferred height
                // of its rows at the current width.
                Height = GetPreferredSize(new Size(Width, 0)).Height;
            }

            // Updates are handed to BeginInvokeIfRequired before any control is touched.
            mgr.QueueUpdate += (sender, data) => { this.BeginInvokeIfRequired(() => OnQueueUpdated(sender, data)); };

            // Called after subscribing, so the updates it raises reach OnQueueUpdated and set the
            // initial rows and alert.
            mgr.NotifyAllQueues();

            _contextMenuStrip.QueueInfoChanged += (sender, targetQueue) =>
            {
                var menuItem = sender as MenuItem;
                // The command is the clicked MenuItem's Tag; any other sender gives null, which
                // matches no key and ends in the unknown branch.
                var cmd = menuItem != null ? menuItem.Tag : null;

                if (QueueContextMenu.AnswerQueueKey.Equals(cmd))
                {
                    queue_action_load(targetQueue);
                }
                else if (QueueContextMenu.SilenceCommandName.Equals(cmd))
                {
                    Trace.Instance.Command("[QUEUE] Dequeuing call {0}", new object[0]);
                    // Redraws and recomputes the alert at once with the local change, then reloads
                    // from the server.
                    targetQueue.RefreshAlarmStatus();
                    OnQueueUpdated(this, targetQueue);
                    Server.QueueManager.Instance.Reload();
                }
                else if (QueueContextMenu.DismissCommandName.Equals(cmd))
                {
                    Trace.Instance.Command("[QUEUE] Queue Info:\r\n{0}", new object[0]);
                    targetQueue.ResetAlarmUpdate();
                    OnQueueUpdated(this, targetQueue);
                    Server.QueueManager.Instance.Reload();
                }
                else
                {
                    Trace.Instance.Debug(string.Format("[QUEUE] Unknown queue command {0}", cmd));
                }
            };
        }

        /// <summary>
        /// Answers only while the queue is in load; otherwise does nothing.
        /// </summary>
        private void queue_action_load(QueueManagementInfo sd)
        {
            if (!sd.IsInLoad)
            {
                return;
            }

            Server.QueueManager.Instance.AnswerQueue(sd);
        }

        internal void ClearEntries()
        {
            _queues.Clear();

            RowIndex = 0;
        }

        private QueueEntry CreateEntry(QueueManagementInfo mgmt_info)
        {
            QueueEntry entry = null;

            // CYCLIC queues always get an idle row; other queues get an ACD row only with at least
            // one logged-in agent and a pending call, e.g. 2 agents and a pending call give ACD, 0
            // agents give idle.
            var callDistAlg = mgmt_info.DistAlgo.DistAlgoType;

            if (callDistAlg == DistAlgoEnum.CYCLIC)
            {
                entry = new IdleQueueEntry(mgmt_info);
            }
            else
            {
                if (mgmt_info.NumAgentsLoggedIn > 0 && mgmt_info.HasPendingCall)
                {
                    entry = new ACDQueueEntry(mgmt_info);
                }
                else
                {
                    entry = new IdleQueueEntry(mgmt_info);
                }
            }

            entry.MouseDown += menuItem_MouseDown;

            entry.UpdateTooltip();

            return entry;
        }

        private bool _replacingEntry;

        /// <summary>
        /// A queue whose calls now wait for logged in agents gets the entry that lists the agents; back to idle when they are taken.
        /// (A new entry's agent list raises queue updates of its own while it is made: those keep the entry being replaced.)
        /// </summary>
        private void ReplaceEntryIfKindChanged(QueueManagementInfo mgmt_info)
        {
            QueueEntry old = _queues[mgmt_info.Id];
            // Same rule as CreateEntry; e.g. an idle row with waiting true compares true to false,
            // so it goes on and swaps the row.
            bool waiting = mgmt_info.DistAlgo.DistAlgoType != DistAlgoEnum.CYCLIC && mgmt_info.NumAgentsLoggedIn > 0 && mgmt_info.HasPendingCall;
            if (_replacingEntry || waiting == old is ACDQueueEntry)
            {
                return;
            }

            _replacingEntry = true;
            try
            {
                QueueEntry entry = CreateEntry(mgmt_info);
                // Read before removal so the new row takes the old cell and row order stays the
                // same.
                TableLayoutPanelCellPosition cell = GetCellPosition(old);
                SuspendLayout();
                Controls.Remove(old);
                Controls.Add(entry, cell.Column, cell.Row);
                _queues[mgmt_info.Id] = entry;
                entry.SizeChanged += entry_SizeChanged;
                old.Dispose();
                ResumeLayout(true);
                Height = GetPreferredSize(new Size(Width, 0)).Height;
            }
            finally
            {
                // Cleared in finally so a throw during creation leaves later updates able to swap
                // rows.
                _replacingEntry = false;
            }
        }

        /// <summary>
        /// Sums row heights plus one pixel each, e.g. three 20-pixel rows give 63, and assigns only
        /// when the total differs.
        /// </summary>
        private void entry_SizeChanged(object sender, EventArgs e)
        {
            if(Controls.Count > 0)
            {
                int height = 0;
                foreach(Control c in Controls)
                {
                    height += c.Height + 1;
                }

                if(height != Height)
                {
                    Height = height;
                }
            }
        }

        private void menuItem_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            QueueEntry entry = sender as QueueEntry;
            if (entry == null)
            {
                Trace.Instance.Debug("[StatusDisplay 'Queues'] DBG (ERROR): should not get entry null");
                return;
            }

            // The menu target is set before the state check, so it follows the last right-clicked
            // row even when no menu is shown.
            _contextMenuStrip.SetQueueInfo(entry.QueueData);

            if (!entry.QueueData.IsInLoad && !entry.QueueData.IsLoadedIdle)
            {
                return;
            }

            // Cursor position is converted into the row's client coordinates for Show.
            Point location = entry.PointToClient(Cursor.Position);
            _contextMenuStrip.Show(entry, location);
        }

        internal void OnQueueUpdated(object sender, Fensatix.Interact.Server.QueueManagementInfo mgmt_info)
        {
            // Only known queues are redrawn, but the alert below is recomputed for every call,
            // even with null data.
            if (mgmt_info != null && _queues.ContainsKey(mgmt_info.Id))
            {
                ReplaceEntryIfKindChanged(mgmt_info);
                _queues[mgmt_info.Id].UpdateRenderer(mgmt_info);
            }

            AlertType alert = AlertType.None;

            // First pass looks at rows with an alarm update and a pending call: an active alarm
            // means Red and stops the scan, any other gives Yellow.
            foreach (var entry in _queues.Values)
            {
                if (entry.QueueData.QueueAlarmUpdate != null && entry.QueueData.HasPendingCall)
                {
                    int lt = (int)(entry.QueueData.ActiveAlarm ? Trace.TraceLevels.Error : Trace.TraceLevels.Warning);

                    if (lt == (int)Trace.TraceLevels.Warning)
                    {
                        alert = AlertType.Yellow;
                    }
                    if (lt == (int)Trace.TraceLevels.Error)
                    {
                        alert = AlertType.Red;
                        break;
                    }
                }
            }

            // Second pass runs only without alarms: any pending call with no connected call gives
            // Yellow.
            if (alert == AlertType.None)
            {
                foreach (var entry in _queues.Values)
                {
                    if (entry.QueueData.HasPendingCall)
                    {
                        if (!entry.QueueData.HasConnectedCall)
                        {
                            alert = AlertType.Yellow;
                            break;
                        }
                    }
                }
            }

            Alert = alert;

            _statusBar?.RefreshTitle();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponents()
        {
            this.components = new System.ComponentModel.Container();

            this.SuspendLayout();

            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ColumnCount = 1;
            this.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Dock = System.Windows.Forms.DockStyle.Top;
            this.DoubleBuffered = true;
            this.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "_layoutPanel";
            this.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Size = new System.Drawing.Size(522, 251);

            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Ordered by severity: None, then Yellow, then Red.
        /// </summary>
        public enum AlertType
        {
            None = 0,
            Yellow = 1,
            Red = 2,
        }

        public enum DisplayEnum
        {
            Monitoring = 0,
            Alerting = 1,
            LicenseExceeded = 2,
        }
    }
}
