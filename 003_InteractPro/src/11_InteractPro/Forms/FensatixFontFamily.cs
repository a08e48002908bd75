
namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The font family of the forms.
    /// </summary>
    public static class FensatixFontFamily
    {
        public const string Name = "Segoe UI";
    }
}
