/*
 * Lets the contact avatar control be drawn onto another control's surface, with write-only setters
 * that forward to the avatar's own display properties.
 */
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

        // A read-only (system) contact gets the corner triangle
        public bool IsReadOnly { set { IsSystem = value; } }

        public bool IsNotified { set { ShowNotification = value; } }

        public Color TileColor { set { TriangleColor = value; } }

        /// <summary>
        /// Runs the normal paint path against the caller's graphics at the origin; a hidden avatar
        /// draws nothing.
        /// </summary>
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
