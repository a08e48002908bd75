/*
 * Lays out grouped items top to bottom, starting a new column whenever the next item would pass
 * the client's visible display height. LayoutProvider creates the coordinator on first request and
 * reuses it. The base layout then asks it for a column count, widths and item placement, all read
 * from the same client.
 */
namespace App
{
	using System.Collections.Generic;
	
	using System.Linq;
	
	using Fensatix.Interact.UI;

	internal class LayoutProvider : LayoutProviderBase
	{
		private LayoutCoordinator layoutCoordinator;

		public LayoutProvider(ILayoutCoordinatorClient client) : base(client)
		{
		}

		protected override LayoutCoordinator GetLayoutCoordinator()
		{
			return this.layoutCoordinator ?? (this.layoutCoordinator = new ColumnLayoutCoordinator(this.Client));
		}

		private class ColumnLayoutCoordinator : MultiColumnSimpleLayout
		{
			public ColumnLayoutCoordinator(ILayoutCoordinatorClient client) : base(client)
			{
			}

			protected override int CalculateColumnCount(IList<ILayoutItem> groupedItems)
			{
				if (!groupedItems.Any())
					return 0;

				var currentRowHeight = 0;
				var numRows = 1;

				// This is a greedy height packing whose result is used as a column count: with a
				// visible height of 100 and item heights 60, 30, 50, the first two fill 90 and the
				// 50 would reach 140, so a second run starts and 2 is returned.
				foreach (var item in groupedItems)
				{
					if (currentRowHeight + item.Height <= this.Client.VisibleDisplayHeight)
						currentRowHeight += item.Height;
					else
					{
						currentRowHeight = item.Height;
						numRows += 1;
					}
				}

				return numRows;
			}

			protected override int ComputeAvailableWidth(int columnCount)
			{
				if (columnCount == 0)
					return 0;

				if (!this.Client.MinimumColumnWidth.HasValue)
					return this.Client.VisibleDisplayWidth;

				// With 3 columns of minimum 200, 600 is returned over a 500 visible width.
				// Otherwise the visible width wins.
				var requiredWidth = columnCount * this.Client.MinimumColumnWidth.Value;
				if (requiredWidth >= this.Client.VisibleDisplayWidth)
					return requiredWidth;

				return this.Client.VisibleDisplayWidth;
			}

			protected override int GetMinimumWidth(int columnCount)
			{
				return (this.Client.MinimumColumnWidth ?? 0) * columnCount + this.Client.ColumnGutterSize * (columnCount - 1);
			}

			protected override List<MultiColumnSimpleLayout.Column> DistributeItemsTopDown(IList<ILayoutItem> groupedItems, List<MultiColumnSimpleLayout.Column> columns)
			{
				var availableHeight = this.Client.VisibleDisplayHeight;
				var currentColumnHeight = 0;
				var columnIndex = 0;

				foreach (var item in groupedItems)
				{
					// This is the same split rule as CalculateColumnCount, so columnIndex advances
					// only as far as that count allows.
					if (currentColumnHeight + item.Height > availableHeight)
					{
						currentColumnHeight = 0;
						columnIndex += 1;
					}

					currentColumnHeight += item.Height;
					columns[columnIndex].AddItem(item);
				}

				return columns;
			}
		}
	}
}
