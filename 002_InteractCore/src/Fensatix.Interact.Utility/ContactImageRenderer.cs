using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.UI.Framework;

namespace Fensatix.Interact.Utility
{
    public class ContactImageRenderer : ContactAvatar, ControlRenderer
    {
        public ContactImageRenderer()
            : base()
        {
        }

        public void PaintToOtherControl(Graphics graphics)
        {
            if(Visible)
                OnPaint(new PaintEventArgs(graphics, new Rectangle(0, 0, Width, Height)));
        }

        Point ControlRenderer.Location
        {
            get { return Location; }
        }
    }
}
