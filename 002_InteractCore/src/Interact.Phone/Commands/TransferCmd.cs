/*
 * Builds a transfer command from two calls and serializes it as tags. The first call also goes to
 * the base command. ToBytes fills a tag array sized and indexed by table lookups with the
 * command's own ID and the second call's ID, then passes it to the base ToBytes.
 */
using App;

namespace Fensatix.Interact.Phone
{
  public class DropOutTransfer : TransferCmd
  {
    private Call call1;
    private Call call2;

    public DropOutTransfer (Call call1, Call call2)
      : base (call1)
    {
      Call1 = call1;
      Call2 = call2;
      // ProcessEvents is true only when the looked-up constant is nonzero.
      ProcessEvents = ConstantTable.Get (37613) != 0;
    }

    /// <summary>
    /// Leaves both calls null, so Call2 must be set before ToBytes is called.
    /// </summary>
    public DropOutTransfer ()
      : this (null, null)
    {
    }

    public Call Call1
    {
      get
      {
        return call1;
      }
      set
      {
        call1 = value;
      }
    }

    public Call Call2
    {
      get
      {
        return call2;
      }
      set
      {
        call2 = value;
      }
    }

    public override byte[] ToBytes ()
    {
      var tags = new PCPTag[ConstantTable.Get (37585)];

      tags[ConstantTable.Get (37589)] = new PCPTag ((Tag) ConstantTable.Get (37593));
      tags[ConstantTable.Get (37597)].UInt = ID.Value;

      tags[ConstantTable.Get (37601)] = new PCPTag ((Tag) ConstantTable.Get (37605));
      // Throws if Call2 is null or its ID holds no value.
      tags[ConstantTable.Get (37609)].UInt = Call2.ID.Value.Value;

      return ToBytes (tags);
    }
  }
}
