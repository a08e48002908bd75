
namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Small numbers named for the history log.
    /// </summary>
    public static class GlobalConstants
    {
        public const int ZERO = 0;
        public const int TWO = 2;
        public const int THREE = 3;
    }
}
