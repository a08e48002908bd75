namespace Fensatix.Interact.UI
{
  using System;
  using Fensatix.Interact.Data;

  /// <summary>
  /// Event arguments for when the user changes their display filters
  /// </summary>
  public class FilterEventArgs : EventArgs
  {
    #region Member Variables

    /// <summary>
    /// Which filter to apply/remove
    /// </summary>
    private DisplayFilterType type;

    /// <summary>
    /// If true, the filter should be applied.  If false, remove the filter.
    /// </summary>
    private bool on;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a FilterEventArgs
    /// </summary>
    /// <param name="type">Which filter is being changed?</param>
    /// <param name="on">If true, apply the filter.  Otherwise, remove the filter.</param>
    internal FilterEventArgs(DisplayFilterType type, bool on)
    {
      Type = type;
      On = on;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets which filter is being changed
    /// </summary>
    public DisplayFilterType Type { get { return type; } set { type = value; } }

    /// <summary>
    /// Gets or sets if the filter should be applied or removed
    /// </summary>
    public bool On { get { return on; } set { on = value; } }
    public DisplayFilterType FilterType { get { return type; } }
    public bool IsFilterEnabled { get { return on; } }

    #endregion
  }
}
