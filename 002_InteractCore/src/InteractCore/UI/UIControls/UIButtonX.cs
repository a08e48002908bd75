using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Base of the application's buttons (metro, checked, borderless and DND buttons):
	/// a DotNetBar button drawn with anti-aliasing and without focus cues.
	/// </summary>
	public class UIButtonX : ButtonX
	{
		public UIButtonX()
		{
			AntiAlias = true;
			FocusCuesEnabled = false;
		}
	}
}
