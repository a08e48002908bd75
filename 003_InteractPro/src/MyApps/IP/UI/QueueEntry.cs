using System.Windows.Forms;
using Fensatix.Interact.Server;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// One queue in the queue status display: a header with the queue's name and number of logged-in
    /// agents (the tooltip lists them); subclasses fill the content (agents, calls).
    /// </summary>
    public abstract class QueueEntry : ExpandableSettingsSection
    {
        /// <summary>Height of a collapsed entry (its header).</summary>
        public const int ITEM_HEIGHT = 24;

        private readonly ToolTip toolTip = new ToolTip();

        protected QueueEntry(QueueManagementInfo qInfo)
        {
            QueueData = qInfo;
            UpdateRenderer(qInfo);
        }

        /// <summary>The queue shown.</summary>
        public QueueManagementInfo QueueData { get; private set; }

        protected override string SectionId => "QueueEntry_" + (QueueData == null ? 0 : QueueData.Index);

        /// <summary>Shows the new state of the queue.</summary>
        public virtual void UpdateRenderer(QueueManagementInfo qInfo)
        {
            QueueData = qInfo;
            if (qInfo == null)
            {
                return;
            }

            string name = qInfo.CallQueue == null ? qInfo.Index.ToString() : qInfo.CallQueue.Name;
            SectionName = name + " (" + qInfo.NumAgentsLoggedIn + ")";
            UpdateTooltip();
        }

        /// <summary>A button pressed on the header is pressed on the entry (the right one opens the queue's menu).</summary>
        protected override void AddHeaderEvents(Control control)
        {
            base.AddHeaderEvents(control);
            control.MouseDown += (sender, e) => OnMouseDown(e);
        }

        /// <summary>Puts the logged-in agents in the header's tooltip.</summary>
        public void UpdateTooltip()
        {
            string text = QueueData == null ? string.Empty : QueueData.AgentsLoggedIn;
            toolTip.SetToolTip(panelHeader, text);
            toolTip.SetToolTip(lblSectionName, text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A queue with no call waiting (or a cyclic queue): only its header is shown.
    /// </summary>
    public class IdleQueueEntry : QueueEntry
    {
        public IdleQueueEntry(QueueManagementInfo qInfo)
            : base(qInfo)
        {
            Expanded = false;
            Height = ITEM_HEIGHT;
        }
    }
}
