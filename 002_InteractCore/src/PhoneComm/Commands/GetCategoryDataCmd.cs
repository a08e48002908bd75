/*
 * Builds a request for category data of one CategoryDataType. Each ToBytes call writes the
 * category and a fresh transaction id into a table-sized tag array, drawing the id from a counter
 * shared by every instance.
 */
using App;

namespace Fensatix.Interact.Phone
{
  public class GetCategoryDataCmd : PCPCommand
  {
    const uint MinTransactionId = 1;

    private static uint nextTransactionId = (uint) ConstantTable.Get (37669);
    static private object transactionLock = new object ();

    /// <summary>
    /// Reading this property both returns the current id and advances the counter, so each read
    /// gets its own value.
    /// </summary>
    private static uint NextTransactionId
    {
      get
      {
        uint transactionId;
        // The lock makes the read and the advance one step, so concurrent callers never get the
        // same id.
        lock (transactionLock)
        {
          transactionId = nextTransactionId;
          // When the counter reaches a table value it resets to another table value instead of
          // adding the step.
          nextTransactionId = (uint) (nextTransactionId == ConstantTable.Get (37621) ? ConstantTable.Get (37629) : nextTransactionId + ConstantTable.Get (37625));
        }

        return transactionId;
      }
    }

    private CategoryDataType categoryType;

    public GetCategoryDataCmd (CategoryDataType type) : base((Command) ConstantTable.Get (37665))
    {
      CategoryType = type;
    }

    protected override bool isValidCommand (Command cmd)
    {
      return (int) cmd == ConstantTable.Get (37633);
    }

    internal CategoryDataType CategoryType
    {
      get
      {
        return categoryType;
      }

      set
      {
        categoryType = value;
      }
    }

    public override byte[] ToBytes ()
    {
      var tags = new PCPTag [ConstantTable.Get (37637)];

      tags [ConstantTable.Get (37641)] = new PCPTag ((Tag) ConstantTable.Get (37645));
      tags [ConstantTable.Get (37649)].UInt = (uint) CategoryType;
      tags [ConstantTable.Get (37653)] = new PCPTag ((Tag) ConstantTable.Get (37657));
      // Building the bytes twice uses two different transaction ids.
      tags [ConstantTable.Get (37661)].UInt = NextTransactionId;

      return ToBytes (tags);
    }
  }
}
