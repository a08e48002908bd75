/*
 * Adjusts a search options panel: one display order, the value read from embedded data, is handled
 * here by setting only the fifth item's check. Every other order goes to the base class. The
 * constructor runs the layout setup first and then hides one control and narrows the search box
 * relative to the panel width.
 */
using System.Windows.Forms;
using Fensatix.Interact.Data;
using System.Drawing;


namespace Singletons {
    internal class DisplayOrderCheckPanel : SearchOptionsPanel
    {
        public DisplayOrderCheckPanel()
        {
            InitializeComponent();
            InitializeMyComponent();
        }
        internal override void UpdateDisplayOrderChecks(DisplayOrder order)
        {
            // Only this order returns early, so the base class never sees it.
            if ((int) order == EmbeddedBinaryReader.ReadInt32(405216))
            {
                displayOrderItem5.Checked = EmbeddedBinaryReader.ReadInt32(405220) != 0;
                return;
            }
            base.UpdateDisplayOrderChecks(order);
        }
        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.Name = EmbeddedStringTable.ReadString(1376656);
            base.TabIndex = EmbeddedBinaryReader.ReadInt32(405224);
            base.Location = new System.Drawing.Point(EmbeddedBinaryReader.ReadInt32(405228), EmbeddedBinaryReader.ReadInt32(405232));
            base.ResumeLayout(EmbeddedBinaryReader.ReadInt32(405236) != 0);
        }
        private void InitializeMyComponent()
        {
            ((System.Windows.Forms.Control)StaticHolder1222.Get(this)).Visible = EmbeddedBinaryReader.ReadInt32(405240) != 0;
            ((System.Windows.Forms.Control)searchTextBox).Width = base.Width - EmbeddedBinaryReader.ReadInt32(405244);
        }
    }
}
