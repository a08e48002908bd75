namespace Fensatix.Interact.UI
{
    using System.Windows.Forms;

    using Fensatix.Interact.Data;

    /// <summary>
    /// Metro styled button
    /// </summary>
    public class MetroUIButtonX : UIButtonX
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MetroUIButtonX"/> class.
        /// </summary>
        public MetroUIButtonX()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UIButtonX1
            // 
            this.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.Name = "UIButtonX1";
            this.ResumeLayout(false);
        }
    }
}
