// Stand-in for the Microsoft Lync 2013 client model (Microsoft.Lync.Model.Conversation): the code imports this
// namespace but calls nothing from it, so it holds only an internal marker that makes the namespace exist.
namespace Microsoft.Lync.Model.Conversation
{
    /// <summary>
    /// This stub defines no types, unlike the Lync SDK namespace, which holds Conversation and its
    /// related classes.
    /// </summary>
    internal static class ConversationNamespace
    {
    }
}
