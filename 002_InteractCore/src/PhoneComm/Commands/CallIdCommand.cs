/*
 * Builds the byte form of a call-id command for one call, as a table-sized array of two tags.
 */
using App;

using Fensatix.Interact.Phone;

namespace App
{
  class CallIdCommand : PCPCallCommand
  {
    private const uint NoCallId = 0;

    public CallIdCommand (Call call) : base((Command) ConstantTable.Get (37705), call)
    {
      ProcessEvents = ConstantTable.Get (37709) != 0;
    }

    protected override bool isValidCommand (Command cmd)
    {
      return (int) cmd == ConstantTable.Get (37673);
    }

    public override byte[] ToBytes ()
    {
      PCPTag[] tags = new PCPTag [ConstantTable.Get (37677)];

      // A null ID falls back to a table value, so the first tag always carries a number.
      uint? id = ID;
      tags [ConstantTable.Get (37681)] = new PCPTag ((Tag) ConstantTable.Get (37685))
      {
        UInt = id.HasValue ? id.Value : (uint) ConstantTable.Get (37689)
      };
      tags [ConstantTable.Get (37693)] = new PCPTag ((Tag) ConstantTable.Get (37697))
      {
        UInt = (uint) ConstantTable.Get (37701)
      };

      return ToBytes (tags);
    }
  }
}
