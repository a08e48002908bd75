using Fensatix.Interact.Server;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Client features that need a licence of their own. This client holds no such licence: every check refuses.
    /// </summary>
    public static class ClientFeature
    {
        public static bool Unlocked(ServerFeature feature)
        {
            return false;
        }
    }

    /// <summary>
    /// The licence that unlocks the debug displays. This client holds no such licence: the check refuses.
    /// </summary>
    public static class ADebugLicense
    {
        public static bool Unlocked
        {
            get { return false; }
        }
    }
}
