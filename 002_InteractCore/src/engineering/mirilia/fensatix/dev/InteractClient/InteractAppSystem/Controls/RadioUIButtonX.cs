using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using Fensatix.Interact.UI.Framework;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// This is a checked button that is not toggled automatically when clicked.
    /// </summary>
    public class RadioUIButtonX : CheckedUIButtonX
    {
        /// <summary>
        /// Constrctor
        /// </summary>
        public RadioUIButtonX()
            : base()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoCheckOnClick = false;
            ResumeLayout(false);
        }
    }
}
