
namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Font sizes of the sync install pages.
    /// </summary>
    public static class FONTS
    {
        public const float NEW_FONT_SIZE = 9.75f;
    }
}
