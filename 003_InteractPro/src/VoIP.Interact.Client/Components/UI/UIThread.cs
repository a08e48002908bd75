using System;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Runs work on the UI thread from a background thread: through the application's first open form,
	/// or at once where no form is open or the caller is on the UI thread already.
	/// </summary>
	public static class UIThread
	{
		public static void Execute( Action action )
		{
			var form = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
			if( form != null && form.IsHandleCreated && form.InvokeRequired )
			{
				form.BeginInvoke( action );
				return;
			}
			action();
		}
	}
}
