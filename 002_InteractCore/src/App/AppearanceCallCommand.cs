using Fensatix.Interact.Phone;

namespace App
{
  /// <summary>
  /// Answers the call ringing on an appearance (the phone answers with the call's state)
  /// </summary>
  internal class AppearanceCallCommand : PfkCommandBase
  {
    public AppearanceCallCommand( Appearance appearance ) : base( Command.AnswerCall, appearance )
    {
      PfkIndex = appearance.PfkIndex;
      // the answer carries the ringing call's id, not this command's: nothing to wait for
      ProcessEvents = false;
      EventProcessingRequired = false;
    }

    protected override bool isValidCommand( Command cmd )
    {
      return ( cmd == Command.AnswerCall );
    }
  }
}
