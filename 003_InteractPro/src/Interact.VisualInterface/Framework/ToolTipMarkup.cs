using System.Drawing;

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// Markup of the browse nodes' tooltips.
	/// </summary>
	public static class BigBrowseNodeControl
	{
		/// <summary>
		/// Starts a small font; the colour and the closing quote and bracket follow.
		/// </summary>
		public const string SmallFontStart = @"<font size=""-1"" color=""";
	}

	/// <summary>
	/// How colours are written in tooltip markup.
	/// </summary>
	public static class AppVisualStyle
	{
		/// <summary>
		/// The colour as #RRGGBB.
		/// </summary>
		public static string ColorFormat(Color color)
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}
	}

	/// <summary>
	/// Colours of the visual interface, from the active theme.
	/// </summary>
	public static class VisualInterfaceColors
	{
		/// <summary>
		/// The colour of plain text.
		/// </summary>
		public static Color Foreground => ThemeSupport.Text;
	}
}
