/*
 * Wraps the response to a category data request, built from a hashtable of tags: the category, the
 * transaction id, a completion flag, a JSON payload and an optional status. processTag assigns
 * each tag by exact type match against ConstantTable values, and HasStatus and ValidData derive
 * their results from Status and Category.
 */
using System.Collections;
using App;

using Fensatix.Interact.Phone;

namespace App
{
  class CategoryDataResponseEvent : PCPEvent
  {
    private CategoryDataType category;
    private int transactionId;
    private bool completed;
    private string jsonData;
    /// <summary>
    /// Null until a status tag is processed.
    /// </summary>
    uint? status;

    public CategoryDataResponseEvent (Hashtable tags) : base ((PhoneEvent) ConstantTable.Get (37813), tags, ConstantTable.Get (37817))
    { }

    public CategoryDataType Category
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

    public int TransactionID
    {
      get
      {
        return transactionId;
      }

      set
      {
        transactionId = value;
      }
    }

    public bool Completed
    {
      get
      {
        return completed;
      }

      set
      {
        completed = value;
      }
    }

    public bool HasStatus
    {
      get
      {
        // A null Status makes the lifted comparison false, so HasStatus is false when no status
        // tag arrived.
        return Status == (uint) ConstantTable.Get (37765);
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

    private uint? Status
    {
      get
      {
        return status;
      }

      set
      {
        status = value;
      }
    }

    protected override bool isValidEvent (PhoneEvent phoneEvent)
    {
      return ConstantTable.Get (37769) != 0;
    }

    protected override bool ValidData
    {
      get
      {
        // Only with a status and a category at or above one table threshold does validity depend
        // on whether the category exceeds a second threshold, compared with a table flag.
        if (HasStatus && (uint) Category >= (uint) ConstantTable.Get (37773))
          return ((uint) Category > (uint) ConstantTable.Get (37777) ? 1 : 0) == ConstantTable.Get (37781);

        return ConstantTable.Get (37785) != 0;
      }
    }

    protected override void processTag (PCPTag tag)
    {
      int type = (int) tag.Type;

      if (type == ConstantTable.Get (37797))
        Category = (CategoryDataType) tag.UInt;
      else if (type == ConstantTable.Get (37801))
        TransactionID = (int) tag.UInt;
      else if (type == ConstantTable.Get (37805))
        Completed = tag.Boolean;
      else if (type == ConstantTable.Get (37809))
        JsonData = tag.String;
      else if (type == ConstantTable.Get (37793))
        Status = tag.UInt;
    }
  }
}
