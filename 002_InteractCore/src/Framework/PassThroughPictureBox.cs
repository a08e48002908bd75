using System;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Picture box that lets mouse input through to the control under it (like <see cref="PassThroughPanel"/>).
	/// </summary>
	public class PassThroughPictureBox : PictureBox
	{
		private const int WM_NCHITTEST = 0x84;
		private static readonly IntPtr HTTRANSPARENT = (IntPtr)(-1);

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_NCHITTEST)
			{
				m.Result = HTTRANSPARENT;
				return;
			}

			base.WndProc(ref m);
		}
	}
}
