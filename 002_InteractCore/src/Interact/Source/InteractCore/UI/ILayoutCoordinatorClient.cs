using System.Drawing;
using System.Windows.Forms;

// ReSharper disable once CheckNamespace

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// The panel a layout coordinator lays items out in: its visible area, its layout settings,
	/// and the controls of the visible items.
	/// </summary>
	public interface ILayoutCoordinatorClient
	{
		LayoutStrategy LayoutStrategy { get; }

		FlowDirection FlowDirection { get; }

		int Left { get; }

		int Top { get; }

		int VisibleDisplayWidth { get; }

		int VisibleDisplayHeight { get; }

		int? MinimumWidth { get; }

		int? MinimumColumnWidth { get; }

		int ColumnGutterSize { get; }

		int MinimumSectionItems { get; }

		int MaximumSectionItems { get; }

		void AddControl(Control control);

		void RemoveControl(Control control);

		Control GetChildAtPoint(Point point);

		/// <summary>
		/// Header item for a section that holds the items from startText to endText.
		/// </summary>
		ILayoutItem GetSectionHeader(string startText, string endText);
	}

	/// <summary>
	/// How a scroll panel arranges its items.
	/// </summary>
	public enum LayoutStrategy
	{
		Auto,
		SingleColumn,
		ByColumn,
		MultiColumnSimple,
		MultiColumnWithInlineSections,
		MultiColumnWithBreakingSections,
		MultiColumnHorizontalScroll,
		UseAll
	}
}
