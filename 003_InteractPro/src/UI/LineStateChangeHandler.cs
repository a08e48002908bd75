namespace Fensatix.Interact.UI
{
    // Centralized delegates for common base event handlers / datatypes to avoid circular references
    public delegate void LineStateChangeHandler(object sender, LineStateChangedEventArgs e);
}
