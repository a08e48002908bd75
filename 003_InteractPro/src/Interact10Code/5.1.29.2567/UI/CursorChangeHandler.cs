using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Asks the owner of a call display to show the given cursor (e.g. while dragging a call).
    /// </summary>
    public delegate void CursorChangeHandler(object sender, Cursor cursor);
}
