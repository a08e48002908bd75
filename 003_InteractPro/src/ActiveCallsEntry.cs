using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Call bar display item.
    /// </summary>
    public class ActiveCallsEntry : ScrollPanelItem
    {
        #region Constants

        /// <summary>
        /// Height of an active call entry.
        /// </summary>
        internal const int EntryHeight = 26;

        #endregion

        #region Fields

        private readonly Control control;
        private ActiveCallsList callsList;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveCallsEntry"/> class.
        /// </summary>
        public ActiveCallsEntry()
            : base(1000, 1000)
        {
            control = new ActiveCallControl(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the embedded Windows Forms UserControl.
        /// </summary>
        internal Control Control
        {
            get { return control; }
        }

        /// <summary>
        /// Gets the list of active calls the entry shows.
        /// </summary>
        internal FensatixList CallsList
        {
            get { return callsList ?? (callsList = new ActiveCallsList(this)); }
        }

        /// <summary>
        /// Sets the Height property.
        /// </summary>
        public int Height
        {
            set { base.Height = value; }
        }

        /// <summary>
        /// Called when requesting a new control.
        /// </summary>
        /// <returns>Control.</returns>
        protected override Control CreateNewControl()
        {
            return new ActiveCallControl(this);
        }

        #endregion
    }
}
