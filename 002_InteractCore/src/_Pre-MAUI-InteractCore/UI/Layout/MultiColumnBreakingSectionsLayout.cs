namespace Fensatix.Interact.UI
{
  /// <summary>
  /// Multi-column layout for sectioned lists.  The items are placed in columns in their sort order, which keeps
  /// each section's items together.
  /// </summary>
  public class MultiColumnBreakingSectionsLayout : LayoutProviderBase
  {
    public MultiColumnBreakingSectionsLayout(ILayoutCoordinatorClient client)
      : base(client)
    {
    }
  }
}
