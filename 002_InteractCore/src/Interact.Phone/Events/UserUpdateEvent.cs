/*
 * Wraps a user-update event built from a hashtable of tags, holding the user's name and two flags.
 * processTag assigns a tag to UserName, UserDeviceListChanged or UserContactListChanged according
 * to how far its type lies from a base value read from ConstantTable. Both flags stay false and
 * the name stays null unless a matching tag arrives.
 */
using App;

using System.Collections;

namespace Fensatix.Interact.Phone
{
  public class UserUpdateEvent : PCPEvent
  {
    private string userName;
    private bool userDeviceListChanged;
    private bool userContactListChanged;

    public UserUpdateEvent (Hashtable tags)
      : base ((PhoneEvent) ConstantTable.Get (37865), tags, ConstantTable.Get (37869))
    {
    }

    public string UserName
    {
      get
      {
        return userName;
      }
      private set
      {
        userName = value;
      }
    }

    public bool UserDeviceListChanged
    {
      get
      {
        return userDeviceListChanged;
      }

      private set
      {
        userDeviceListChanged = value;
      }
    }

    public bool UserContactListChanged
    {
      get
      {
        return userContactListChanged;
      }

      private set
      {
        userContactListChanged = value;
      }
    }

    protected override bool isValidEvent (PhoneEvent phoneEvent)
    {
      // The result comes from a table lookup alone; the phoneEvent argument is not consulted.
      return ConstantTable.Get (37853) != 0;
    }

    protected override bool ValidData
    {
      get
      {
        return ConstantTable.Get (37857) != 0;
      }
    }

    protected override void processTag (PCPTag tag)
    {
      // A tag whose type is outside the three offsets is ignored.
      switch ((int) tag.Type - ConstantTable.Get (37861))
      {
        case 0:
          UserName = tag.String;
          break;
        case 1:
          UserDeviceListChanged = tag.Boolean;
          break;
        case 2:
          UserContactListChanged = tag.Boolean;
          break;
      }
    }
  }
}
