namespace Singletons
{
    internal enum AgentStatus
    {
        Available,
        Busy,
        Offline
    }
}
