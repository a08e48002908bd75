using Fensatix.Interact.UI;

namespace Singletons
{
    // Static forwarders of the queue context menu: the captions of its items.

    /// <summary>UIStrings.Context_AnswerQueue</summary>
    internal static class Sentinel77
    {
        public static string c6f729e9985d9d9ea1be576161f28a9db()
        {
            return UIStrings.Context_AnswerQueue;
        }
    }

    /// <summary>UIStrings.Context_Silence</summary>
    internal static class Marker049
    {
        public static string c6f729e9985d9d9ea1be576161f28a9db()
        {
            return UIStrings.Context_Silence;
        }
    }

    /// <summary>UIStrings.Context_Dismiss</summary>
    internal static class SingletonHolder0694
    {
        public static string c6f729e9985d9d9ea1be576161f28a9db()
        {
            return UIStrings.Context_Dismiss;
        }
    }
}
