using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI.Invoke;
using IPCInterface;

namespace Fensatix.Interact.UI
{
    public partial class SyncDnd
    {
        public SyncConfigurationElement Config
        {
            set { SetControlsFromConfigurationElement(value); }
        }

        public bool CheckState
        {
            get { return chkSyncDnd.Checked; }
            set { SetEnabled(value); }
        }
    }
}
