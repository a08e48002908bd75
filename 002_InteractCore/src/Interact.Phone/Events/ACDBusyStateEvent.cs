/*
 * Wraps one ACD busy-state event built from a hashtable of tags. processTag stores tag values into
 * the nullable Index and State and into Status, picking the property by the tag type's offset from
 * a base value taken from ConstantTable. isValidEvent and ValidData report validity through
 * ConstantTable lookups.
 */
using App;

using System.Collections;

namespace Fensatix.Interact.Phone
{
  public class ACDBusyStateEvent : PCPEvent
  {
    /// <summary>
    /// Stays null until a matching tag is processed, so callers can tell "not sent" apart from
    /// zero.
    /// </summary>
    private int? index;
    private int? state;
    private ACDBusyStatus status;

    public ACDBusyStateEvent (Hashtable tags)
      : base ((PhoneEvent) ConstantTable.Get (37729), tags, ConstantTable.Get (37733))
    {
    }

    public int? Index
    {
      get
      {
        return index;
      }

      private set
      {
        index = value;
      }
    }

    public int? State
    {
      get
      {
        return state;
      }

      private set
      {
        state = value;
      }
    }

    public ACDBusyStatus Status
    {
      get
      {
        return status;
      }

      private set
      {
        status = value;
      }
    }

    protected override bool isValidEvent (PhoneEvent phoneEvent)
    {
      return ConstantTable.Get (37713) != 0;
    }

    protected override bool ValidData
    {
      get
      {
        // With State set, the result rests on a table value alone; otherwise Status is compared as
        // unsigned against a table threshold.
        return State != null ? ConstantTable.Get (37721) != 0 : (uint) Status > (uint) ConstantTable.Get (37717);
      }
    }

    protected override void processTag (PCPTag tag)
    {
      // Subtracting the table base maps three consecutive tag types to cases 0, 1 and 2; any other
      // type falls through and changes nothing.
      switch ((int) tag.Type - ConstantTable.Get (37725))
      {
        case 0:
          State = (int) tag.UInt;
          break;

        case 1:
          Index = (int) tag.UInt;
          break;

        case 2:
          Status = (ACDBusyStatus) tag.UInt;
          break;
      }
    }
  }
}
