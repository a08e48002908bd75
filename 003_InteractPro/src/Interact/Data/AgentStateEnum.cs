namespace Fensatix.Interact.Data
{
  public enum AgentStateEnum
  {
    Unknown = 0,
    Busy = 1,
    Idle = 2,
    LoggedOut = 3,
    Wrapup = 4,
    OnCall = 255,
  }
}
