
namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Spacing of the dialogs.
    /// </summary>
    public static class UISizes
    {
        public const int MarginDefaultSize0 = 6;
    }
}
