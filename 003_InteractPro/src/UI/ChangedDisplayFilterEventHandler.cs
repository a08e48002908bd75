/*
 * Declares handlers for search, display and zoom changes; the first five pass a Data value
 * directly as their second argument rather than an EventArgs type.
 */
namespace Fensatix.Interact.UI
{
    // Centralized delegates for common base event handlers / datatypes to avoid circular references
    #region Delegates

    public delegate void ChangedSearchPrefEventHandler(object sender, Data.SearchPref e);
    public delegate void ChangedSearchTypeEventHandler(object sender, Data.SearchType e);
    public delegate void ChangedDisplayOrderEventHandler(object sender, Data.DisplayOrder e);
    public delegate void ChangedDisplayVisibilityEventHandler(object sender, Data.DisplayVisibility e);
    public delegate void ChangedZoomLevelEventHandler(object sender, Data.DensityLevel level);
    /// <summary>
    /// Only the filter handler passes an EventArgs-style argument, FilterEventArgs.
    /// </summary>
    public delegate void ChangedDisplayFilterEventHandler(object sender, FilterEventArgs e);

    #endregion Delegates
}
