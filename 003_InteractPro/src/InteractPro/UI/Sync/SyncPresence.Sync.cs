using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI.Invoke;
using IPCInterface;

namespace Fensatix.Interact.UI
{
    public partial class SyncPresence
    {
        private SyncConfigurationElement SyncConfigurationElement
        {
            get { return _element; }
        }

        public SyncConfigurationElement Config
        {
            set { SetControlsFromConfigurationElement(value); }
        }

        public bool CheckState
        {
            get { return chbSyncPresence.Checked; }
            set { chbSyncPresence.Checked = value; }
        }

        /// <summary>
        /// Heights of the sync settings sections.
        /// </summary>
        private static class Common
        {
            public static void SetHeight(ExpandableSettingsSection section, int height)
            {
                section.SetHeight(height);
            }
        }

        /// <summary>The options apply only while the presence is synchronized; a presence list only beside its "unlocked" choice</summary>
        private void UpdateEnabledStates()
        {
            bool on = chbSyncPresence.Checked;
            chbSyncBusy.Enabled = chbSyncBusyAvailable.Enabled = on;
            chbSyncOfficeBusy.Enabled = chbSyncOfficeUnlocked.Enabled = on;
            chbSyncStatusBusy.Enabled = chbSyncStatusUnlocked.Enabled = on;
            chbSyncCallStatusBusy.Enabled = chbSyncCallStatusUnlocked.Enabled = on;
            cmbOfficeAway.Enabled = on && chbSyncOfficeUnlocked.Checked;
            cmbBusyAway.Enabled = on && chbSyncStatusUnlocked.Checked;
            cmbOfflineAway.Enabled = on && chbSyncCallStatusUnlocked.Checked;
        }
    }
}
