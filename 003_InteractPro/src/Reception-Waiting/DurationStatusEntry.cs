using System;
using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// DurationStatusEntry
	/// </summary>
	public class DurationStatusEntry : StatusEntry
	{
		#region Private Data Members
		/// <summary>
		/// Global single timer subscription flag
		/// </summary>
		private bool m_isSubscribed;

		/// <summary>
		/// Timestamp when the status was marked active
		/// </summary>
		private DateTime m_startTime;

		/// <summary>
		/// Object used for thread synchronization.
		/// </summary>
		private object m_syncLock = new object();
		#endregion

		#region Public Constructor
		/// <summary>
		/// Constructor for the class
		/// </summary>
		public DurationStatusEntry() : base()
		{
			Text = TimeSpan.Zero.ToString();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Sets the time the state began.
		/// </summary>
		public DateTime StartTime
		{
			set
			{
				m_startTime = value;
				//  reset when cleared
				if (value == DateTime.MinValue)
				{
					Text = TimeSpan.Zero.ToString();
					unsubscribeTimer();
					return;
				}
				Text = Duration.ToString();
				subscribeTimer();
			}
		}

		/// <summary>
		/// Gets the duration of the current state.
		/// </summary>
		public TimeSpan Duration
		{
			get { return DateTime.UtcNow.Subtract(m_startTime); }
		}
		#endregion
		
		#region Private Methods
		/// <summary>
		/// Subscribes the timer.
		/// </summary>
		private void subscribeTimer()
		{
			lock (m_syncLock)
			{
				if (m_isSubscribed)
				{
					return;
				}

				GlobalOneSecondCounter.Instance.Tick += m_oneSecondCounter_Elapsed;
				m_isSubscribed = true;
			}
		}

		/// <summary>
		/// Unsubscribes the timer.
		/// </summary>
		private void unsubscribeTimer()
		{
			lock (m_syncLock)
			{
				if (!m_isSubscribed)
				{
					return;
				}

				GlobalOneSecondCounter.Instance.Tick -= m_oneSecondCounter_Elapsed;
				m_isSubscribed = false;
			}
		}

		/// <summary>
		/// Handles the Elapsed event of the m_oneSecondCounter control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void m_oneSecondCounter_Elapsed(object sender, EventArgs e)
		{
			UpdateDurationDisplay();
		}

		/// <summary>
		/// Updates the duration display.
		/// </summary>
		private void UpdateDurationDisplay()
		{
			try
			{
				ControlPatterns.PerformOnUIThread(this, () => Text = Duration.ToString());
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceException(ex);
			}
		}
		#endregion
	}
}
