using System.Collections.Generic;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Keeps the call history entry the user last clicked as the primary selection, and shows it
    /// on whichever entry control displays that entry.
    /// </summary>
    internal static class CallHistoryEntryPrimarySelectionHandler
    {
        static readonly HashSet<CallHistoryEntryControl> cControls = new HashSet<CallHistoryEntryControl>();
        static CallHistoryEntry cPrimaryEntry;

        public static void Set(CallHistoryEntryControl control)
        {
            if (cControls.Add(control))
            {
                control.MouseDown += (sender, e) => select(control.Entry);
                control.Disposed += (sender, e) => cControls.Remove(control);
            }
            if (cPrimaryEntry != null && control.Entry == cPrimaryEntry)
            {
                control.BackColor = ThemeSupport.ButtonSelected;
            }
        }

        static void select(CallHistoryEntry entry)
        {
            cPrimaryEntry = entry;
            foreach (CallHistoryEntryControl control in new List<CallHistoryEntryControl>(cControls))
            {
                control.BackColor = control.Entry == entry ? ThemeSupport.ButtonSelected : ThemeSupport.PanelBackground;
                control.Invalidate();
            }
        }
    }
}
