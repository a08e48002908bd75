using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Pictures of the user states (blank placeholders).
    /// </summary>
    public static class Images
    {
        public static class UserState
        {
            public static Bitmap add_mode_large => PlaceholderArt.GetImage("UserState.add_mode_large", 32);
            public static Bitmap add_mode_small => PlaceholderArt.GetImage("UserState.add_mode_small", 16);
        }
    }
}
