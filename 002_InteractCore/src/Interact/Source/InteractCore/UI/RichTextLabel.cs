using System;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

// ReSharper disable once CheckNamespace
namespace Fensatix.Interact.UI
{
	/// <summary>
	///     Borderless non-editable rich text box used as a label.
	/// </summary>
	public class RichTextLabel : RichTextBox
	{
		private IConfigurationPanel m_ParentPanel;

		private const int WM_SETFOCUS = 7;
		private const int WM_ENABLE = 10;
		private const int WM_SETCURSOR = 32;

		/// <summary>
		///     Not editable, no borders, and no scroll bars - we don't want scroll bars
		///     on our labels.
		/// </summary>
		public RichTextLabel()
		{
			ReadOnly = true;
			//a little magic apparently, because the Designer didn't allow me to set this to None
			BorderStyle = BorderStyle.None;
			ScrollBars = RichTextBoxScrollBars.None;
		}

		#region Parent manipulation for BackColor relative

		protected override void OnParentChanged(EventArgs e)
		{
			UpdateBackColorInternal();
			base.OnParentChanged(e);
		}

		private void UpdateBackColorInternal()
		{
			UpdateBackColorAndOpacity();
			m_ParentPanel = GetParentConfigurationPanel();
			var topLevel = GetTopLevelParent();
			if (topLevel != null)
			{
				topLevel.ParentChanged += OntopLevelChanged;
			}
		}

		private void OntopLevelChanged(object sender, EventArgs e)
		{
			((Control)sender).ParentChanged -= OntopLevelChanged;
			UpdateBackColorInternal();
		}

		private Control GetTopLevelParent()
		{
			var identity = Parent;
			Control parent = null;
			while (identity != null)
			{
				parent = identity;
				identity = identity.Parent;
			}
			return parent;
		}

		private IConfigurationPanel GetParentConfigurationPanel()
		{
			var identity = Parent;
			while (identity != null)
			{
				if (identity is IConfigurationPanel cp)
				{
					return cp;
				}
				identity = identity.Parent;
			}
			return null;
		}

		private void UpdateBackColorAndOpacity()
		{
			var identity = Parent;
			while (identity != null)
			{
				var bc = identity.BackColor;
				if (bc.A == 0xff)
				{
					BackColor = bc;
					break;
				}
				identity = identity.Parent;
			}
		}

		#endregion

		// This intercepts the mouse wheel. If you leave the mouse over it too long,
		// the rich text widget takes over, stops scrolling, and keeps scrollbars around
		// for a long time.
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			m_ParentPanel?.GetMouseWheelScroller().MouseWheelScroll(this, e);
		}

		#region BackColor

		/// <summary>
		///     Always sets the BackColor into the underlying base.
		/// </summary>
		public sealed override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
			}
		}
		#endregion

		protected override void WndProc(ref Message m)
		{
			// Swallow focus, enable and cursor messages so the label never takes focus;
			// everything else goes to the base handler.
			// https://stackoverflow.com/a/11552521
			if (m.Msg != WM_SETFOCUS && m.Msg != WM_ENABLE && m.Msg != WM_SETCURSOR)
			{
				BaseWndProc(ref m);
			}
		}

		private void BaseWndProc(ref Message m)
		{
			try
			{
				base.WndProc(ref m);
			}
			catch (Exception ex)
			{
				// Note we've had an exception
				AppCenterWrapper.TrackHandledException(ex, "Exception while handling rich text", null);
				Trace.Instance.TraceError(ex);
				BaseFramework.HandleException();
			}
		}

	}
}
