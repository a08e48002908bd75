namespace Fensatix.Interact.Data
{
    /// <summary>
    /// A handler for <see cref="IContact"/> to marshal a custom destination field event.
    /// </summary>
    public delegate void FavoriteChangedHandler(object sender);
}
