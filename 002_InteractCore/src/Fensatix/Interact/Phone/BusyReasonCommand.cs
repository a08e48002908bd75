using Fensatix.Interact.IO;

namespace Fensatix.Interact.Phone
{
  /// <summary>
  /// This command is used to Set and Get the extension busy reasons.
  /// </summary>
  public class BusyReasonCommand : PCPCommand
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="BusyReasonCommand"/> class.
    /// </summary>
    /// <param name="index">The index.</param>
    public BusyReasonCommand(int index)
      : base( Command.SetBusyReason )
    {
      ReasonIndex = index;
    }

    /// <summary>
    /// Gets or sets the index of the reason.
    /// </summary>
    /// <value>The index of the reason.</value>
    protected int ReasonIndex { get; set; }

    /// <summary>
    /// Determines whether [is valid command] [the specified expected command].
    /// </summary>
    /// <param name="cmd">The expected command.</param>
    /// <returns></returns>
    protected override bool isValidCommand( Command cmd )
    {
      return ( cmd == Command.SetBusyReason );
    }

    /// <summary>
    /// To the bytes.
    /// </summary>
    /// <returns></returns>
    public override byte[] ToBytes()
    {
      PCPTag tag1 = new PCPTag( Tag.BusyReason, (uint)ReasonIndex );
      return ToBytes( tag1 );
    }
  }
}
