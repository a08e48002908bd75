/*
 * Provides the base for layout strategies that place items inside a scrolling client and keep a
 * list of the ScrollPanelItems currently shown. Callers request layout through LayoutItems, which
 * collapses re-entrant requests and hands the work to a subclass's InternalLayoutItems. Subclasses
 * fill VisibleItems, which the hit-testing, copying and disposal helpers then read.
 * SelectLayoutCoordinator picks the concrete subclass from the client's LayoutStrategy.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Fensatix.Interact.UI.Invoke;
using App;

namespace Fensatix.Interact.UI
{
  public abstract class LayoutCoordinator
  {
    protected readonly ILayoutCoordinatorClient Client;
    private bool _inLayout;
    private bool _layoutRequested;
    private List<ILayoutItem> _pendingItems;

    protected LayoutCoordinator(ILayoutCoordinatorClient client)
    {
      Client = client;
    }

    protected List<ScrollPanelItem> VisibleItems = new List<ScrollPanelItem>();

    public abstract int Height { get; }

    public abstract int Width { get; }

    public abstract int MinimumWidth { get; }

    /// <summary>
    /// A call made while InternalLayoutItems is still running only stores its list and sets the
    /// flag; the outer loop then reruns layout with the most recent list, so nested requests never
    /// recurse and the last one wins.
    /// </summary>
    public void LayoutItems(List<ILayoutItem> items)
    {
      _layoutRequested = true;
      _pendingItems = items;

      if(_inLayout)
      {
        return;
      }

      _inLayout = true;

      while(_layoutRequested)
      {
        _layoutRequested = false;
        InternalLayoutItems(_pendingItems);
      }

      _inLayout = false;
    }

    protected abstract void InternalLayoutItems(List<ILayoutItem> items);

    public void ClearVisibleControls()
    {
      // Each visible item's control is disposed and the list emptied inside the delegate handed to
      // UIInvoker.Instance.InvokeIfRequired, not directly on the caller's path.
      UIInvoker.Instance.InvokeIfRequired(() =>
      {
        foreach(ScrollPanelItem item in VisibleItems)
        {
          item.DisposeControl();
        }

        VisibleItems.Clear();
      });
    }

    public ScrollPanelItem GetItemAtPt(Point scrollPt)
    {
      // Returns the visible item whose control is the client's child at that point, or null when
      // no visible item matches.
      return VisibleItems.Find(c => c.GetControl() == Client.GetChildAtPoint(scrollPt));
    }

    public IEnumerable<ScrollPanelItem> GetVisibleItems()
    {
      // Returns a copy, so callers can enumerate it while the coordinator clears or rebuilds
      // VisibleItems.
      return new List<ScrollPanelItem>(VisibleItems);
    }

    public static LayoutCoordinator SelectLayoutCoordinator(ILayoutCoordinatorClient client)
    {
      switch(client.LayoutStrategy)
      {
        case LayoutStrategy.SingleColumn:
          return new ItemHeightLayout(client);

        case LayoutStrategy.MultiColumnSimple:
          return new MultiColumnSimpleLayout(client);

        case LayoutStrategy.MultiColumnWithInlineSections:
          return new LayoutProviderBase(client);

        case LayoutStrategy.MultiColumnWithBreakingSections:
          return new MultiColumnBreakingSectionsLayout(client);

        case LayoutStrategy.MultiColumnHorizontalScroll:
          return new LayoutProvider(client);

        default:
          // Any strategy value not listed above throws instead of falling back to a default
          // layout.
          throw new InvalidEnumArgumentException("Strategy");
      }
    }

    public abstract void ClearAllCaches();

    public abstract int CalculateHeight(List<ILayoutItem> items);

    public abstract int CalculateWidth(List<ILayoutItem> items);
  }
}
