namespace Singletons
{
    // Static forwarders of the call history context menu.

    /// <summary>The text that makes a MenuItem a separator line</summary>
    internal static class InstanceHolder682
    {
        public static string GetValue()
        {
            return "-";
        }
    }
}
