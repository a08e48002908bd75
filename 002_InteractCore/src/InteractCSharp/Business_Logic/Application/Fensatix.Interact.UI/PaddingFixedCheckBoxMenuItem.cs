using System.Drawing;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
	/*
	A DotNetBar check box menu item normally do not include padding around the actual menu item.
	This class is used to add padding to the two sides of this specific class.
	*/

	public class PaddingFixedCheckBoxMenuItem : CheckBoxItem
	{
		public PaddingFixedCheckBoxMenuItem()
		{
			m_CheckTextSpacing = 1;
		}

		private PaddingFixedCheckBoxMenuItem(string name)
			: base(name)
		{
			m_CheckTextSpacing = 1;
		}

		public PaddingFixedCheckBoxMenuItem(string defaultLine, string displayName) : base(defaultLine, displayName)
		{
			m_CheckTextSpacing = 3;
		}

		public override BaseItem Copy()
		{
			PaddingFixedCheckBoxMenuItem qi = new PaddingFixedCheckBoxMenuItem(m_Name);
			CopyToItem(qi);
			return qi;
		}

		public override void RecalcSize()
		{
			base.RecalcSize();
			m_Rect = new Rectangle(m_Rect.X, m_Rect.Y, m_Rect.Width + 4, m_Rect.Height);
		}
	}
}
