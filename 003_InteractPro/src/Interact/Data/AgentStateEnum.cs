/*
 * Lists agent states; Invalid is -1 and OnCall is 255, and each ss-named member is an alias for an
 * earlier value.
 */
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
    NotReady = 5,
    Invalid = -1,
    ssNONE = Unknown,
    ssAVAIL = Idle,
    ssBUSY = Busy,
    ssLOGOUT = LoggedOut,
    ssPERM = NotReady,
  }
}
