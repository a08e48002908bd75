/*
 * Wraps an event saying that data in some category changed, built from a hashtable of tags.
 * processTag fills Category, Action and the JSON payload by matching each tag type exactly against
 * values from ConstantTable. The public setters also let other code fill or change these
 * properties directly.
 */
using App;

using System.Collections;

namespace Fensatix.Interact.Phone
{
  public class CategoryDataChangedEvent : PCPEvent
  {
    public enum CategoryType
    {
      CallHistory = 0,
      VoiceMail = 1,
      VoiceMailRecipientList = 2,
      ParkedCalls = 3,
      ContactDisplayInfo = 4,
      ContactDetails = 5
    }

    /// <summary>
    /// Add and Update share value 0 with Added, and Refresh shares 1 with Modified, so a received
    /// number can't tell these names apart.
    /// </summary>
    public enum CategoryAction
    {
      Added = 0,
      Modified = 1,
      Deleted = 2,
      Add = Added,
      Refresh = Modified,
      Update = Added,
    }

    private CategoryType category;
    private CategoryAction action;
    private string jsonData;
    public CategoryDataChangedEvent (Hashtable tags)
      : base ((PhoneEvent) ConstantTable.Get (37757), tags, ConstantTable.Get (37761))
    {
    }

    public CategoryType Category
    {
      get
      {
        return category;
      }

      set
      {
        category = value;
      }
    }

    public CategoryAction Action
    {
      get
      {
        return action;
      }

      set
      {
        action = value;
      }
    }

    public string JsonData
    {
      get
      {
        return jsonData;
      }

      set
      {
        jsonData = value;
      }
    }
    protected override bool isValidEvent (PhoneEvent phoneEvent)
    {
      return ConstantTable.Get (37737) != 0;
    }

    protected override bool ValidData
    {
      get
      {
        return ConstantTable.Get (37741) != 0;
      }
    }

    protected override void processTag (PCPTag tag)
    {
      int type = (int) tag.Type;

      // Unmatched tag types are ignored; a number outside either enum is cast without error.
      if (type == ConstantTable.Get (37745))
        Category = (CategoryType) tag.UInt;
      else if (type == ConstantTable.Get (37749))
        Action = (CategoryAction) tag.UInt;
      else if (type == ConstantTable.Get (37753))
        JsonData = tag.String;
    }
  }
}
