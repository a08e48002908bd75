/*
 * A queue entry that cannot be expanded: it hides and disables the expand triangle, shows a
 * default cursor on the header, and attaches no header events.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public class RingAllQueueEntry : QueueEntry
    {
        #region Constructors

        public RingAllQueueEntry(Server.QueueManagementInfo qInfo)
            : base(qInfo)
        {
            // Runs after base(qInfo) has finished, so these settings replace whatever the base
            // constructor left.
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Suspending layout groups the property changes, and ResumeLayout(false) skips an
        /// immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)this.pctTriangle).BeginInit();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();

            // Can't expand
            this.pctTriangle.Visible = false;
            this.pctTriangle.Enabled = false;
            this.panelHeader.Cursor = Cursors.Default;
            this.AutoSize = false;

            ((ISupportInitialize)this.pctTriangle).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        // Can't expand
        #region AddHeaderEvents

        protected override void AddHeaderEvents(Control control) { }

        #endregion AddHeaderEvents

        #endregion Private Methods
    }
}
