using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Fensatix.Interact.UI.Invoke;
using IntPtr = System.IntPtr;

namespace Fensatix.Interact.UI
{
	using System.Windows.Forms;

	/// <summary>
	///     A transparent form to cover child windows. This allows us to get around
	///     [issues with wpf restyle canvas redraw]
	///     (http://forums.microsoft.com/msdn/showpost.aspx?postid=4069112&siteid=1&sb=0&d=1&at=7&ft=11&tf=0&pageid=1)
	/// </summary>
	/// <see href="http://forums.microsoft.com/msdn/showpost.aspx?postid=4069112&siteid=1&sb=0&d=1&at=7&ft=11&tf=0&pageid=1"/>
	/// <see href="http://stackoverflow.com/questions/18900877/wpf-control-redraws-itself-when-child-window-is-activated-focused"/>
	/// <see href="http://stackoverflow.com/questions/19813750/wpf-window-loses-redraw-region-on-multiscreen"/>
	public class Plexiglass : Form
	{
		[DllImport("dwmapi.dll", PreserveSig = true)]
		private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

		// ReSharper disable once InconsistentNaming
		private readonly Control m_ToCover;

		private ControlLocationWatcher m_Watcher;

		private const int DWMWA_TRANSITIONS_FORCEDISABLED = 3;

		public Plexiglass(Control toCover)
		{
			m_ToCover = toCover;

			Opacity = 0;
			FormBorderStyle = FormBorderStyle.None;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			AutoScaleMode = AutoScaleMode.None;
			// This must be set before Show is called
			Location = toCover.PointToScreen(Point.Empty);
			ClientSize = toCover.ClientSize;

			m_Watcher = new ControlLocationWatcher(toCover);
			m_Watcher.LocationChanged += OnLocationChanged;
			toCover.ClientSizeChanged += OnClientSizeChanged;

			// Wait until the message loop is idle before we show
			UIInvoker.Instance.BeginInvoke(DoShow);

			m_ToCover.Disposed += OnToCoverDisposed;
		}

		Form CoveredForm => Owner ?? m_ToCover.FindForm();

		private void OnToCoverDisposed(object sender, EventArgs e)
		{
			// ReSharper disable once RedundantBaseQualifier
			base.Dispose();
		}

		// ReSharper disable once RedundantOverriddenMember
		// ReSharper disable once AssignNullToNotNullAttribute
		protected override void Dispose(bool disposing)
		{
			if (m_Watcher != null)
			{
				m_Watcher.LocationChanged -= OnLocationChanged;
			}
			m_Watcher?.Destroy();
			m_Watcher = null;

			m_ToCover.Disposed -= OnToCoverDisposed;
			m_ToCover.ClientSizeChanged -= OnClientSizeChanged;
// ReSharper disable once RedundantBaseQualifier
			base.Dispose(disposing);
		}

		private void DoShow()
		{
			try
			{
				Show(m_ToCover.FindForm());
				// This causes broken plexiglass windows to repaint, if they can.
				var attempted = m_ToCover.Focus();
				if (Environment.OSVersion.Version.Major < 6)
				{
					return;
				}

				var val = 1;
				DwmSetWindowAttribute(m_ToCover.Handle, DWMWA_TRANSITIONS_FORCEDISABLED, ref val, 4);
			}
			catch (ObjectDisposedException)
			{
				// This happens often
				// Show() fails because our "owner" m_ToCover is gone, and it implements IWin32Window rather than is it
			}
		}

		protected override void OnShown(EventArgs e)
		{
			// This must be set before Show is called
			Location = m_ToCover.PointToScreen(Point.Empty);
			ClientSize = m_ToCover.ClientSize;
			base.OnShown(e);
		}

		private void OnLocationChanged(object sender, EventArgs e)
		{
			Location = m_ToCover.PointToScreen(Point.Empty);
		}

		private void OnClientSizeChanged(object sender, EventArgs e)
		{
			ClientSize = m_ToCover.ClientSize;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			m_ToCover.ClientSizeChanged -= OnClientSizeChanged;
			m_Watcher.LocationChanged -= OnLocationChanged;
			m_Watcher.Destroy();

			// It's possible we could not even set this, if the window is closing for a different reason
			if (!m_ToCover.IsDisposed)
			{
				if (Environment.OSVersion.Version.Major >= 6)
				{
					var val = 1;
					DwmSetWindowAttribute(m_ToCover.Handle, DWMWA_TRANSITIONS_FORCEDISABLED, ref val, 4);
				}
			}


			base.OnFormClosing(e);
		}

		protected override void OnActivated(EventArgs e)
		{
			// This prevents the ConferenceWindow from being blocked on activation
			// Plexiglass places itself between the MainWindow and ConferenceWindow
			// When I double-click, for example.
			this.BeginInvokeIfRequired(ActivateCoveredWindow);
		}

		private void ActivateCoveredWindow()
		{
			CoveredForm?.Activate();
		}
	}

}
