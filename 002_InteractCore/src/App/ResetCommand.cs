/*
 * Defines a phone command type built on the shared command base, with a numbered status code
 * enumeration nested inside it.
 */
using Fensatix.Interact.Phone;

namespace App
{
  internal class ResetCommand : PCPCommand
  {
    public ResetCommand()
      : base( Command.WispList )
    {
    }

    protected override bool isValidCommand( Command cmd )
    {
      return ( cmd == Command.SetAudioPath );
    }

    public enum StatusCode
    {
      /// <summary>
      /// Codes start at 1 and each later member is one higher, so Status18 equals 18; the Bluetooth
      /// names below reuse the first four values.
      /// </summary>
      Status1 = 1,
      Status2,
      Status3,
      Status4,
      Status5,
      Status6,
      Status7,
      Status8,
      Status9,
      Status10,
      Status11,
      Status12,
      Status13,
      Status14,
      Status15,
      Status16,
      Status17,
      Status18,
      // Bluetooth operation types
      SEARCH = Status1, CONNECT = Status2, ENABLE = Status3, ACTIVE_CALL_INFO = Status4,
    }
  }
}
