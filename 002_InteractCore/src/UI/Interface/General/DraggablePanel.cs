/*
 * Turns a panel into a drag source. A mouse press records where it happened. Later mouse moves
 * start a DoDragDrop of the panel with the Move effect once the pointer leaves a small box around
 * that point. addEventHandlers sends the enter, leave and press events of child controls to the
 * panel's own handlers, so a press on a child can start a drag. displayDragHandle is an empty hook
 * that subclasses fill in.
 */
using System;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// DraggablePanel provides an easy framework for creating a youtube-like 
	/// draggable items.
	/// </summary>
	public class DraggablePanel : DevComponents.DotNetBar.PanelEx
	{
		protected System.Drawing.Point StartPoint { get; set; }
		protected bool DragStart { get; set; }
		protected bool DragOperation { get; set; }
		/// <summary>
		/// CanDrag starts false, so moveTracker does nothing until a subclass sets it.
		/// </summary>
		protected bool CanDrag { get; set; }

		public DraggablePanel()
		{
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			displayDragHandle(true);
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			displayDragHandle(false);
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			onMouseDown(e);
			base.OnMouseDown(e);
		}

		protected virtual void onMouseDown(MouseEventArgs e)
		{
			DragStart = true;
			
			StartPoint = new System.Drawing.Point(e.X, e.Y);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			moveTracker(e);
			base.OnMouseMove(e);
		}

		private void MouseEntered(object sender, EventArgs e)
		{
			this.OnMouseEnter(e);
		}

		private void MouseLeft(object sender, EventArgs e)
		{
			this.OnMouseLeave(e);
		}

		private void MouseDowned(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Control c = sender as Control;
			// Turns child coordinates into panel coordinates. For example, a child at (10,20)
			// clicked at (5,5) gives (15,25).
			MouseEventArgs me = new MouseEventArgs(
				e.Button,
				e.Clicks,
				c.Location.X + e.X,
				c.Location.Y + e.Y,
				e.Delta);
			this.OnMouseDown(me);
		}

		protected virtual void moveTracker(MouseEventArgs e)
		{
			if (CanDrag)
			{
				// A move with no button held means the press ended before the threshold was
				// crossed, so the pending drag is dropped.
				if (DragStart && e.Button == MouseButtons.None)
					DragStart = false;
				if (DragStart)
				{
					// Uses the double-click box as the threshold. With a 4x4 size and a start at
					// (50,50), a drag begins once X leaves 46–54 or Y leaves 46–54.
					if (e.X > StartPoint.X + SystemInformation.DoubleClickSize.Width ||
						e.X < StartPoint.X - SystemInformation.DoubleClickSize.Width ||
						e.Y > StartPoint.Y + SystemInformation.DoubleClickSize.Height ||
						e.Y < StartPoint.Y - SystemInformation.DoubleClickSize.Height)
					{
						// Cleared first so later moves cannot start a second drag.
						DragStart = false;
						DragDropEffects de = DoDragDrop(this, DragDropEffects.Move);

					}
				}
			}
		}

		protected virtual void addEventHandlers()
		{
			// Hooks only direct children present at this moment. Controls that are nested or added
			// later are not hooked.
			foreach (Control c in this.Controls)
			{
				c.MouseEnter += new EventHandler(MouseEntered);
				c.MouseLeave += new EventHandler(MouseLeft);
				c.MouseDown += new System.Windows.Forms.MouseEventHandler(MouseDowned);
			}
		}

		protected virtual void displayDragHandle(bool visible)
		{
		}

	}
}
