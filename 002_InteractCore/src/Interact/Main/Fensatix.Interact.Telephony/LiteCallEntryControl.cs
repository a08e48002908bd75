/*
 * Fits a CallEntryControl into a compact 180×35 layout and removes its call through the enclosing
 * LiteCallDisplayMgr.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public class LiteCallEntryControl : CallEntryControl
    {
        public LiteCallEntryControl(LiteCallEntry entry) : base(entry)
        {
            SuspendLayout();

            this.nameLabel.Size = new Size(70, 14);
            this.callNumLabel.Size = new Size(87, 14);
            this.button1.Location = new Point(116, 19);
            this.button2.Location = new Point(137, 19);
            this.button3.Location = new Point(158, 19);
            this.Size = new Size(180, 35);

            ResumeLayout(false);
        }

		#region CallEntryControl members

		public override void removeCall()
		{
            // The second button's click handler is reset before removal. The manager is the
            // grandparent control, and if it is not a LiteCallDisplayMgr the call stays.
            resetClickEvent(button2);

            LiteCallDisplayMgr parent = this.Parent.Parent as LiteCallDisplayMgr;
            if (parent != null)
			{
                parent.RemoveCall(Call);
			}
		} 

		#endregion
	}
}
