using System.Collections.Generic;

namespace Fensatix.Interact.UI
{
  /// <summary>
  /// Layout coordinator that hands the work to another coordinator, chosen by <see cref="GetLayoutCoordinator"/>.
  /// By default the items are laid out in simple columns.
  /// </summary>
  public class LayoutProviderBase : LayoutCoordinator
  {
    private LayoutCoordinator defaultCoordinator;

    public LayoutProviderBase(ILayoutCoordinatorClient client)
      : base(client)
    {
    }

    protected virtual LayoutCoordinator GetLayoutCoordinator()
    {
      return defaultCoordinator ?? (defaultCoordinator = new App.MultiColumnSimpleLayout(Client));
    }

    public override int Height
    {
      get { return GetLayoutCoordinator().Height; }
    }

    public override int Width
    {
      get { return GetLayoutCoordinator().Width; }
    }

    public override int MinimumWidth
    {
      get { return GetLayoutCoordinator().MinimumWidth; }
    }

    public override void ClearAllCaches()
    {
      GetLayoutCoordinator().ClearAllCaches();
    }

    public override int CalculateHeight(List<ILayoutItem> items)
    {
      return GetLayoutCoordinator().CalculateHeight(items);
    }

    public override int CalculateWidth(List<ILayoutItem> items)
    {
      return GetLayoutCoordinator().CalculateWidth(items);
    }

    protected override void InternalLayoutItems(List<ILayoutItem> items)
    {
      LayoutCoordinator coordinator = GetLayoutCoordinator();
      coordinator.LayoutItems(items);
      VisibleItems = new List<ScrollPanelItem>(coordinator.GetVisibleItems());
    }
  }
}
