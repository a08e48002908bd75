using System;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Specialized event for indicating if there is an active call
	/// </summary>
	public class ActiveCallEventArgs: EventArgs
	{
		private bool activeCall;

		/// <summary>
		/// Create a new event
		/// </summary>
		/// <param name="active">True if there is an active call, otherwise false</param>
		public ActiveCallEventArgs(bool active)
		{
			ActiveCall = active;
		}

		/// <summary>
		/// Gets or sets if there is an active call
		/// </summary>
		public bool ActiveCall
		{
			get { return activeCall; }
			set { activeCall = value; }
		}
	}
}
