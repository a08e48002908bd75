using System;
using System.Windows.Forms;
using Fensatix.Interact.UI.Invoke;

namespace Fensatix.Interact.Framework
{
    /// <summary>
    /// Runs work on the thread of the user interface.
    /// </summary>
    public static class Invoking
    {
        public static void InvokeIfRequired(Control control, Action action)
        {
            control.InvokeIfRequired(action);
        }
    }
}
