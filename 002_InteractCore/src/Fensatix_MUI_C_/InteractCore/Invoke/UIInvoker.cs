/*
 * Runs actions on the UI thread that owns one main control, held by a process-wide singleton.
 * Until MainControl is set, which may happen only once, a placeholder Form stands in and is
 * disposed when replaced. Blocking calls pump messages for up to 2000 ms while waiting for the
 * control's handle, then skip the action and trace if it still has none. Queued calls made before
 * the handle exists are retried from a timer for up to 5000 ms. Each public entry wraps the action
 * in ThreadPoolWrapper.DoAction, and the extension methods use the singleton's control, not the
 * control they extend.
 */
using System;
using System.Windows.Forms;

using Fensatix.Interact.Threading;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.UI.Invoke
{
	public class UIInvoker
	{
		#region Singleton pattern

		public static readonly UIInvoker Instance = new UIInvoker();

		private UIInvoker()
		{
		}

		#endregion

		#region Fields

		private bool _mainControlSet = false;
		/// <summary>
		/// Placeholder until MainControl is assigned; the setter disposes it.
		/// </summary>
		private Control _mainControl = new Form();

		private const int INVOKE_TIMEOUT = 2000;

		#endregion Fields

		#region properties

		/// <summary>
		/// This property made internal so that parts of the internal library can test InvokeIfRequired separately
		/// from the part it is testing.
		/// </summary>
		internal static bool __RunningInUnitTest { private get; set; } = false;

		public Form MainForm
		{
			get
			{
				return _mainControl.FindForm();
			}
		}

		public Control MainControl
		{
			private get
			{
				return _mainControl;
			}
			set
			{
				// A second assignment throws, even if it passes the same control.
				if (this._mainControlSet)
				{
					throw new InvalidOperationException("Cannot set the main control more than once on the UIInvoker");
				}
				this._mainControlSet = true;

				_mainControl.Dispose();
				_mainControl = value;
			}
		}

		#endregion properties

		public void InvokeIfRequired(Action action)
		{
			// The wrapped delegate, not the raw action, is what reaches the UI thread.
			InvokeIfRequired_impl(() => ThreadPoolWrapper.DoAction(action));
		}

		public T InvokeIfRequired<T>(Func<T> action)
		{
			return InvokeIfRequired_impl<T>(() => ThreadPoolWrapper.DoAction(action));
		}

		public void BeginInvokeIfRequired(Action action)
		{
			BeginInvokeIfRequired_impl(() => ThreadPoolWrapper.DoAction(action));
		}

		/// <summary>
		/// Runs the action on the UI thread; an exception it throws is traced, not passed on.
		/// </summary>
		public void SafeInvoke(Action action)
		{
			InvokeIfRequired(() =>
			{
				try
				{
					action();
				}
				catch (Exception ex)
				{
					Trace.Instance.Error(ex);
				}
			});
		}

		public void BeginInvoke(Action action)
		{
			// Posts without checking for a handle or for disposal. When reached through
			// BeginInvokeIfRequired_impl, an action already wrapped once is wrapped again.
			var result = MainControl.BeginInvoke(new Action(() => ThreadPoolWrapper.DoAction(action)));
		}

		private void InvokeIfRequired_impl(Action action)
		{
			if (__RunningInUnitTest)
			{
				action();
				return;
			}

			var startTime = DateTime.UtcNow;
			// Blocks the caller, pumping messages, until the handle exists, the control is
			// disposed, or 2000 ms pass.
			while (!MainControl.IsDisposed && !MainControl.IsHandleCreated && (DateTime.UtcNow - startTime).TotalMilliseconds < INVOKE_TIMEOUT)
			{
				Application.DoEvents();
			}

			try
			{
				// If the wait timed out or the control was disposed first, the action is dropped
				// with only a trace.
				if (!MainControl.IsHandleCreated)
				{
					Trace.Instance.TraceInformation("Ignoring UIInvoker invoke request since the control is not created yet.");
				}
				else if (MainControl.InvokeRequired)
				{
					// Invoke blocks until the UI thread has run the action.
					var result = MainControl.Invoke(action);
				}
				else
				{
					action();
				}
			}
			catch (ObjectDisposedException)
			{
				Trace.Instance.TraceInformation("Ignoring UIInvoker invoke request since the control is disposed already.");
			}
		}

		/// <param name="action">the function to call</param>
		/// <returns>the function result if the main control has been created.  In any other case, default(T).</returns>
		private T InvokeIfRequired_impl<T>(Func<T> action)
		{
			if (__RunningInUnitTest)
			{
				return action();
			}

			var startTime = DateTime.UtcNow;
			while (!MainControl.IsDisposed && !MainControl.IsHandleCreated && (DateTime.UtcNow - startTime).TotalMilliseconds < INVOKE_TIMEOUT)
			{
				Application.DoEvents();
			}

			try
			{
				if (!MainControl.IsHandleCreated)
				{
					Trace.Instance.TraceInformation("Ignoring UIInvoker invoke request since the control is not created yet.");
					// The caller cannot tell this default(T), for example null or 0, apart from a
					// real result.
					return default(T);
				}
				else if (MainControl.InvokeRequired)
				{
					// Invoke returns object, so the function's result is cast back to T.
					return (T)MainControl.Invoke(action);
				}
				else
				{
					return action();
				}
			}
			catch (ObjectDisposedException)
			{
				Trace.Instance.TraceInformation("Ignoring UIInvoker invoke request since the control is disposed already.");
				return default(T);
			}
		}

		private void BeginInvokeIfRequired_impl(Action action)
		{
			if (__RunningInUnitTest)
			{
				action();
				return;
			}

			try
			{
				// Unlike the blocking path, this never waits here and hands the action to a
				// retrying timer instead.
				if (!MainControl.IsHandleCreated)
				{
					queueInvokeToMainControlHandleCreation(action);
				}
				else if (MainControl.InvokeRequired)
				{
					this.BeginInvoke(action);
				}
				else
				{
					action();
				}
			}
			catch (ObjectDisposedException)
			{
				Trace.Instance.TraceInformation("Ignoring UIInvoker invoke request since the control is disposed already.");
			}
		}

		private void queueInvokeToMainControlHandleCreation(Action action)
		{
			DateTime queueTime = DateTime.UtcNow;
			ThreadingTimerWrapper timer = null;
			// The due time of 0 means the callback can run before this assignment finishes, which
			// is why every use of timer inside it is null-conditional.
			timer = new ThreadingTimerWrapper(
				(state) =>
				{
					try
					{
						if (!MainControl.IsHandleCreated)
						{
							// Checks about every 100 ms, so an action queued before the handle
							// exists is dropped if creation takes 5000 ms or more.
							if ((DateTime.UtcNow - queueTime).TotalMilliseconds < 5000)
							{
								timer?.Change(100, 0);
							}
							else
							{
								Trace.Instance.TraceInformation("Ignoring UIInvoker invoke request since the control is not created yet.");
								timer?.Dispose();
							}
						}
						else
						{
							// Runs on the timer thread, so InvokeRequired is normally true here
							// and the action is posted with BeginInvoke.
							this.BeginInvokeIfRequired_impl(action);
							timer?.Dispose();
						}
					}
					catch (ObjectDisposedException)
					{
						// MainControl may have been disposed while we were waiting for its handle to be created.
						// In this case, log it and bail.
						Trace.Instance.TraceInformation("Ignoring UIInvoker invoke request since the control is disposed already.");
						timer?.Dispose();
						return;
					}
				},
				null,
				0,
				100,
				"Wait for control handle creation");
		}
	}

	public static class InvokeExtensions
	{
		/// <summary>
		/// obj is not used, so the action always goes to the singleton's main control.
		/// </summary>
		public static void InvokeIfRequired(this Control obj, Action action)
		{
			UIInvoker.Instance.InvokeIfRequired(action);
		}

		public static T InvokeIfRequired<T>(this Control obj, Func<T> action) => UIInvoker.Instance.InvokeIfRequired(action);

		public static void UI(this Control obj, Action action)
		{
			obj.InvokeIfRequired(action);
		}

		public static void BeginInvokeIfRequired(this Control obj, Action action)
		{
			UIInvoker.Instance.BeginInvokeIfRequired(action);
		}

		/// <summary>
		/// Runs the action on the control's thread unless the control is gone; an exception is traced.
		/// </summary>
		public static void SafeInvoke(this Control obj, Action action)
		{
			// Checked before queueing and again when the action runs, because the control can be
			// disposed while the action waits.
			if (obj.IsDisposed)
				return;
			UIInvoker.Instance.SafeInvoke(() =>
			{
				if (!obj.IsDisposed)
					action();
			});
		}

		/// <summary>
		/// Queues the action to the control's thread unless the control is gone; an exception is traced.
		/// </summary>
		public static void SafeBeginInvoke(this Control obj, Action action)
		{
			if (obj.IsDisposed)
				return;
			// The try/catch sits inside the queued delegate because this call returns before the
			// action runs.
			UIInvoker.Instance.BeginInvokeIfRequired(() =>
			{
				try
				{
					if (!obj.IsDisposed)
						action();
				}
				catch (Exception ex)
				{
					Trace.Instance.Error(ex);
				}
			});
		}
	}
}
