/*
 * Lays items out in equal-width columns separated by a gutter, either dealing them round-robin or
 * filling each column to an even share of the total height. InternalLayoutItems derives the column
 * count and width from the client, builds Column objects with their left offsets, and stacks items
 * in each column to give them virtual tops. Each column then positions and shows or hides its
 * items, and the ones left visible are collected. Column width is derived from the Width property,
 * so CalculateHeight reuses whatever width was last computed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.UI;

namespace App
{
  internal class MultiColumnSimpleLayout : LayoutCoordinator
  {
    private int _columns;
    private int myHeight;
    private int myWidth;
    private int myMinimumWidth;

    public MultiColumnSimpleLayout(ILayoutCoordinatorClient client)
      : base(client)
    {
    }

    protected class Column
    {
      private readonly ILayoutCoordinatorClient _client;
      private readonly List<ILayoutItem> _layoutItems = new List<ILayoutItem>();

      public Column(ILayoutCoordinatorClient client)
      {
        _client = client;
      }

      /// <summary>
      /// Gets and sets the column width.
      /// </summary>
      public int Width { private get; set; }

      /// <summary>
      /// Gets and sets the column left offset.
      /// </summary>
      public int Left { private get; set; }

      /// <summary>
      /// Gets the column height;
      /// </summary>
      public int Height { get; private set; }

      /// <summary>
      /// Adds a new column layout item.
      /// </summary>
      /// <param name="item">The item to add.</param>
      public void AddItem(ILayoutItem item)
      {
        _layoutItems.Add(item);
        // VirtualTop is the column height before this item, so tops and the column height form a
        // running sum of item heights.
        item.VirtualTop = Height;
        Height = Height + item.Height;
      }

      private bool IsVisible(ILayoutItem item)
      {
        bool isVisible;

        isVisible = GetVerticalVisibilityOfItem(item);

        bool isInTotalVisiblity = GetHorizontalVisibilityOfItem();

        return isVisible && isInTotalVisiblity;
      }

      private bool GetVerticalVisibilityOfItem(ILayoutItem item)
      {
        // Example: VirtualTop 100 with client Top -80 gives actualTop 20; a 30-high item counts as
        // visible when 50 >= 0 and 20 is below VisibleDisplayHeight, so partly shown items are
        // included.
        int actualTop = item.VirtualTop + _client.Top;
        return actualTop + item.Height >= 0 && actualTop < _client.VisibleDisplayHeight;
      }

      private bool GetHorizontalVisibilityOfItem()
      {
        int actualLeft = Left + _client.Left;
        return actualLeft + Width >= 0 && actualLeft < _client.VisibleDisplayWidth;
      }

      /// <summary>
      /// Adds all of the visible items in this column to the provided list.
      /// </summary>
      public List<ScrollPanelItem> CollectVisibleItems(List<ScrollPanelItem> items)
      {
        foreach(ILayoutItem layoutItem in _layoutItems)
        {
          // Every item is positioned or hidden first, and only items that then report
          // IsItemVisible are appended; the list returned by AddToVisibleItems replaces the
          // running list.
          SetLayout(layoutItem);

          if(layoutItem.IsItemVisible)
          {
            items = layoutItem.AddToVisibleItems(items);
          }
        }

        return items;
      }

      private void SetLayout(ILayoutItem item)
      {
        if(IsVisible(item))
        {
          item.MakeVisible(_client);
          item.ActualTop = item.VirtualTop + _client.Top;
          item.Width = Width;
          item.Left = Left + _client.Left;
        }
        else
        {
          item.MakeNotVisible(_client);
        }
      }
    }

    public override int Height
    {
      get { return myHeight; }
    }

    public override int Width
    {
      get { return myWidth; }
    }

    public override int MinimumWidth
    {
      get { return myMinimumWidth; }
    }

    public override void ClearAllCaches()
    {
    }

    public override int CalculateHeight(List<ILayoutItem> items)
    {
      _columns = CalculateColumnCount(items);
      List<Column> columns = CreateColumns();
      columns = PopulateColumnsWithVirtualLayouts(items, columns);
      return GetMaxColumnHeight(columns);
    }

    public override int CalculateWidth(List<ILayoutItem> items)
    {
      _columns = CalculateColumnCount(items);
      myWidth = ComputeAvailableWidth(_columns);
      myMinimumWidth = GetMinimumWidth(_columns);

      return myWidth;
    }

    protected virtual int GetMinimumWidth(int columns)
    {
      return Client.MinimumWidth.HasValue ? Client.MinimumWidth.Value : 0;
    }

    protected override void InternalLayoutItems(List<ILayoutItem> items)
    {
      // With no items only width and height are zeroed; the minimum width and VisibleItems keep
      // their previous values.
      if(items.Count == 0)
      {
        myWidth = 0;
        myHeight = 0;
        return;
      }

      _columns = CalculateColumnCount(items);
      // Width is assigned before CreateColumns because CalculateColumnWidth reads the Width
      // property.
      myWidth = ComputeAvailableWidth(_columns);
      myMinimumWidth = GetMinimumWidth(_columns);

      List<Column> columns = CreateColumns();
      columns = PopulateColumnsWithVirtualLayouts(items, columns);

      SetVisibleItems(columns);
      myHeight = GetMaxColumnHeight(columns);
    }

    protected virtual int ComputeAvailableWidth(int columns)
    {
      return ComputeAvailableWidth();
    }

    private int ComputeAvailableWidth()
    {
      int physicalWidth = Client.VisibleDisplayWidth;
      int minimumWidth = Client.MinimumWidth.HasValue ? Client.MinimumWidth.Value : 0;
      return Math.Max(physicalWidth, minimumWidth);
    }

    private void SetVisibleItems(IEnumerable<Column> visibleColumnItems)
    {
      // VisibleItems is rebuilt on each layout, with columns appending in order, so items come out
      // column by column.
      VisibleItems.Clear();
      foreach(Column item in visibleColumnItems)
      {
        VisibleItems = item.CollectVisibleItems(VisibleItems);
      }
    }

    private List<Column> CreateColumns()
    {
      List<Column> columns = new List<Column>();
      int colWidth = CalculateColumnWidth();
      int colLeft = 0;
      for(int i = 0; i < _columns; i++)
      {
        Column col = new Column(Client)
        {
          Width = colWidth,
          Left = colLeft
        };

        // Example: width 1000, four columns and gutter 20 give a column width of 235 and left
        // offsets 0, 255, 510 and 765.
        colLeft += colWidth + Client.ColumnGutterSize;
        columns.Add(col);
      }

      return columns;
    }

    protected virtual int CalculateColumnCount(IList<ILayoutItem> items)
    {
      int physicalWidth, minimumWidth;

      // A missing or zero minimum column width means a single column.
      if(Client.MinimumColumnWidth.GetValueOrDefault() == default(int))
      {
        return 1;
      }

      physicalWidth = ComputeAvailableWidth();

      // Fits one column, then as many column-plus-gutter widths as remain. Example: available
      // 1000, minimum 200 and gutter 20 give (1000 - 200) / 220 = 3, so 4 columns using 860. Below
      // the minimum the result is clamped to 1.
      physicalWidth -= (int)Client.MinimumColumnWidth;
      minimumWidth = (int)Client.MinimumColumnWidth + Client.ColumnGutterSize;

      int columnCount = physicalWidth / minimumWidth;
      return Math.Max(1, 1 + columnCount);
    }

    private int CalculateColumnWidth()
    {
      if(_columns == 0)
      {
        return 0;
      }

      // Gutters are removed first and the rest is split evenly; integer division drops any
      // remainder.
      int totalGutterWidth = (_columns - 1) * Client.ColumnGutterSize;
      int actualColumnWidth = Width - totalGutterWidth;

      return actualColumnWidth / _columns;
    }

    private List<Column> PopulateColumnsWithVirtualLayouts(IList<ILayoutItem> items, List<Column> columns)
    {
      switch(Client.FlowDirection)
      {
        case FlowDirection.LeftToRight:
        // RightToLeft is distributed exactly like LeftToRight.
        case FlowDirection.RightToLeft:
          return DistributeItemsLeftToRight(items, columns);

        case FlowDirection.TopDown:
          return DistributeItemsTopDown(items, columns);

        default:
          throw new InvalidEnumArgumentException("FlowDirection");
      }
    }

    protected virtual List<Column> DistributeItemsTopDown(IList<ILayoutItem> items, List<Column> columns)
    {
      // Each column targets an even share of the total height. The item that reaches the target
      // still goes into the current column, and the index is clamped so any surplus lands in the
      // last column. Example: four 50-high items in two columns give a target of 100, so items one
      // and two fill column 0 and items three and four go to column 1.
      int flooredColumnHeight = GetColumnHeight(items);
      int columnHeight = 0;
      int currentColumnIndex = 0;

      foreach(ILayoutItem item in items)
      {
        Column col = columns[Math.Min(currentColumnIndex, columns.Count - 1)];

        columnHeight += item.Height;

        if(columnHeight >= flooredColumnHeight)
        {
          columnHeight = 0;
          currentColumnIndex++;
        }

        col.AddItem(item);
      }

      return columns;
    }

    private int GetColumnHeight(IEnumerable<ILayoutItem> items)
    {
      int sum = items.Sum(c => c.Height);

      if(_columns != 0)
      {
        return sum / _columns;
      }

      return 0;
    }

    private List<Column> DistributeItemsLeftToRight(IEnumerable<ILayoutItem> items, List<Column> columns)
    {
      int currentColumnIndex = 0;

      foreach(ILayoutItem item in items)
      {
        // Round-robin: with five items in three columns, column 0 receives items 1 and 4, column 1
        // items 2 and 5, and column 2 item 3.
        Column col = columns[currentColumnIndex];

        currentColumnIndex++;
        currentColumnIndex %= _columns;

        col.AddItem(item);
      }

      return columns;
    }

    private static int GetMaxColumnHeight(IEnumerable<Column> columns)
    {
      // Enumerable.Max throws on an empty sequence, so at least one column must exist here.
      return columns.Max(c => c.Height);
    }
  }
}
