using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Shows the active calls list of an <see cref="ActiveCallsEntry"/>.
    /// </summary>
    public class ActiveCallControl : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveCallControl"/> class.
        /// The list belongs to the entry and moves into each new control made for it.
        /// </summary>
        public ActiveCallControl(ActiveCallsEntry entry)
        {
            SuspendLayout();
            Control list = entry.CallsList;
            BackColor = list.BackColor;
            Name = "ActiveCallControl";
            Size = new System.Drawing.Size(list.Right + list.Left, list.Bottom + list.Top);
            Controls.Add(list);
            ResumeLayout(false);
        }

        #endregion
    }
}
