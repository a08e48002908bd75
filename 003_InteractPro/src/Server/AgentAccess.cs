/*
 * Lists agent access levels numbered 0 to 6; Unknown is the default.
 */
namespace Fensatix.Interact.Server
{
    public enum AgentAccess
    {
        Unknown,
        Supervisor,
        AllAgents,
        Agent,
        None,
        Full,
        Other
    }
}
