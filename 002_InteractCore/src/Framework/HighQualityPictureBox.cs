/*
 * Picture box that sets high-quality bilinear interpolation on each paint's Graphics before the
 * base class draws, so scaled images render smoother.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Fensatix.Interact.UI.Framework
{
	public class HighQualityPictureBox : PassThroughPictureBox
	{
		public HighQualityPictureBox()
		{
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			// see http://msdn.microsoft.com/en-us/library/8z4atk7e.aspx
			pe.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
			base.OnPaint(pe);
		}
	}
}
