using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Fensatix.Interact.UI.Invoke;

namespace Fensatix.Interact.UI.Framework
{
	public class ContactAvatar : HighQualityPictureBox
	{
		private const int TriangleSizeDivisor = 18;

		private bool _showNotification;

		private Color _triangleColor = ThemeSupport.FensatixRed;

		public ContactAvatar()
		{
		}

		public bool IsSystem { private get; set; }

		/// <summary>
		/// The contact the avatar shows
		/// </summary>
		public object Contact { get; private set; }

		public void SetContact(object contact)
		{
			Contact = contact;
			DoInvalidate();
		}

		/// <summary>
		/// Mark the avatar by the kind of contact it shows: a system contact gets the corner triangle
		/// </summary>
		public void SetContactAppearance(ContactAppearance contactType)
		{
			IsSystem = contactType == ContactAppearance.System;
			DoInvalidate();
		}

		public Color TriangleColor
		{
			private get { return _triangleColor; }
			set
			{
				if (_triangleColor == value)
				{
					return;
				}

				_triangleColor = value;
				DoInvalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			if (IsSystem)
			{
				PaintNotificationTriangle(pe);
			}

			if (ShowNotification)
			{
				PaintNotificationIcon(pe);
			}
		}

		private int TriangleSize => Width / TriangleSizeDivisor;

		public bool ShowNotification
		{
			private get { return _showNotification; }
			set
			{
				if (_showNotification == value)
				{
					return;
				}

				_showNotification = value;
				DoInvalidate();
			}
		}

		private void DoInvalidate()
		{
			this.BeginInvokeIfRequired(PassThroughInvalidate);
		}

		private void PaintNotificationTriangle(PaintEventArgs e)
		{
			GraphicsPath path = new GraphicsPath();
			Point a = new Point(0, 0);
			Point b = new Point(0, a.Y + TriangleSize);
			Point c = new Point(a.X + TriangleSize, 0);
			path.AddLine(a, b);
			path.AddLine(b, c);
			path.CloseFigure();

			using (Brush triangleBrush = new SolidBrush(TriangleColor))
			{
				e.Graphics.FillPath(triangleBrush, path);

				// if we don't draw this line, users get a jagged triangle.
				// anti-alias takes care of the pixel level edges, but this
				// line really fixes it!
				using (Pen pen = new Pen(ThemeSupport.ContactBackground, 1))
				{
					e.Graphics.DrawLine(pen, b, c);
				}
			}
		}

		private void PaintNotificationIcon(PaintEventArgs e)
		{
			Bitmap bitmap = UIResource.ic_bell;
			e.Graphics.DrawImage(bitmap,
				new Rectangle(new Point(1, Height - 1 - 16), new Size(16, 16)),
				new Rectangle(new Point(), bitmap.Size),
				GraphicsUnit.Pixel);
		}

		private void PassThroughInvalidate()
		{
			Invalidate();
			Update();
		}
	}

	/// <summary>
	/// The kinds of contact an avatar can show
	/// </summary>
	public enum ContactAppearance
	{
		Personal,
		Server,
		System
	}
}
