/*
 * Event data carrying one read-only DND flag, set only by the constructor.
 */
using System;

namespace Fensatix.Interact.Data {
	public class DNDEventArgs : System.EventArgs {
		public DNDEventArgs(bool dnd) {
			DND = dnd;
		}

		public bool DND { get; private set; }
	}
}
