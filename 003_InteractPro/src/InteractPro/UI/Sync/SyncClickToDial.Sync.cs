using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.UI.Invoke;
using IPCInterface;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Whether Lync closes a click-to-dial conversation once the call completed.
    /// </summary>
    public enum CloseOnCompletion
    {
        False,
        True
    }

    public partial class SyncClickToDial
    {
        /// <summary>The height of the section when expanded</summary>
        private int ContentHeight
        {
            set { SetHeight(value); }
        }

        public void SetControlsFromConfiguration(SyncConfigurationElement config)
        {
            SetControlsFromConfigurationElement(config);
        }

        public void SaveExpandedSections(Dictionary<string, bool> expandedSections)
        {
            SaveExpandedSectionState(expandedSections);
        }

        public void RestoreExpandedSections(Dictionary<string, bool> expandedSections)
        {
            RestoreExpandedSectionState(expandedSections);
        }

        public void RestoreExpanded(bool expanded)
        {
            Expanded = expanded;
        }
    }
}
