/*
 * Turns a click panel into a drag source. A mouse press records the pointer position and arms a
 * drag. Later moves start a drag-and-drop of the panel itself once the pointer leaves a small box
 * around that position. Releasing the button disarms it. Entering and leaving the panel call an
 * overridable hook for showing a drag handle.
 */
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
    public class DraggableClickPanel : ClickPanel
    {
        private Point _startPoint;
        private bool _dragStart;
        private bool _dragOperation;

        public DraggableClickPanel(ClickPanelScrollPanelItem item)
            : base(item)
        {
        }

        protected Point StartPoint
        {
            set { _startPoint = value; }
            get { return _startPoint; }
        }

        protected bool DragStart
        {
            set { _dragStart = value; }
            get { return _dragStart; }
        }

        protected bool DragOperation
        {
            set { _dragOperation = value; }
            get { return _dragOperation; }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            displayDragHandle(true);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            displayDragHandle(false);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            onMouseDown(e);
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Disarming here means that a move with no button held cannot start a drag.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            DragStart = false;
            DragOperation = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Virtual, so subclasses can change how a press arms the drag. It runs before the base
        /// mouse-down handler.
        /// </summary>
        protected virtual void onMouseDown(MouseEventArgs e)
        {
            DragOperation = true;
            StartPoint = new Point(e.X, e.Y);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            moveTracker(e);
            base.OnMouseMove(e);
        }

        protected virtual void moveTracker(MouseEventArgs e)
        {
            if (DragOperation)
            {
                // If the double-click size were 4 by 4 and the press was at (10,10), a move to
                // (15,10) passes 14 and starts the drag. A move to (14,10) does not.
                if (e.X > StartPoint.X + SystemInformation.DoubleClickSize.Width ||
                    e.X < StartPoint.X - SystemInformation.DoubleClickSize.Width ||
                    e.Y > StartPoint.Y + SystemInformation.DoubleClickSize.Height ||
                    e.Y < StartPoint.Y - SystemInformation.DoubleClickSize.Height)
                {
                    // The flags are cleared before the modal drag loop runs. After the drop, moves
                    // cannot start a second drag until the next press.
                    DragStart = false;
                    DragOperation = false;
                    DragDropEffects data = DoDragDrop(this, DragDropEffects.All);
                }
            }
        }

        /// <summary>
        /// Empty here. It gets true on mouse enter and false on leave.
        /// </summary>
        protected virtual void displayDragHandle(bool visible)
        {
        }
    }
}
