using System;
using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Label with a fixed width whose height grows and shrinks so that its wrapped text always fits.
	/// </summary>
	public class AutoSizingLabel : Label
	{
		private bool resizing;

		public AutoSizingLabel()
		{
			AutoSize = false;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			FitHeightToText();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			FitHeightToText();
		}

		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			FitHeightToText();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			FitHeightToText();
		}

		private void FitHeightToText()
		{
			if (resizing || Dock == DockStyle.Fill || Dock == DockStyle.Left || Dock == DockStyle.Right)
			{
				return;
			}

			int textWidth = Math.Max(1, ClientSize.Width - Padding.Horizontal);
			Size textSize = TextRenderer.MeasureText(
				string.IsNullOrEmpty(Text) ? " " : Text,
				Font,
				new Size(textWidth, int.MaxValue),
				TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
			int height = textSize.Height + Padding.Vertical;

			if (height != ClientSize.Height)
			{
				resizing = true;
				try
				{
					ClientSize = new Size(ClientSize.Width, height);
				}
				finally
				{
					resizing = false;
				}
			}
		}
	}
}
