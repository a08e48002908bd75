using System.Collections.Generic;

// ReSharper disable once CheckNamespace

namespace Fensatix.Interact.UI
{
	/// <summary>
	/// An item that a layout coordinator places in a scroll panel.  Items keep a virtual position;
	/// only visible items own a control.
	/// </summary>
	public interface ILayoutItem
	{
		int ActualTop { get; set; }

		int VirtualTop { get; set; }

		int Left { get; set; }

		int Width { get; set; }

		int Height { get; }

		bool IsItemVisible { get; }

		string SortKey { get; }

		List<ScrollPanelItem> AddToVisibleItems(List<ScrollPanelItem> visibleItems);

		void MakeVisible(ILayoutCoordinatorClient client);

		void MakeNotVisible(ILayoutCoordinatorClient client);
	}
}
