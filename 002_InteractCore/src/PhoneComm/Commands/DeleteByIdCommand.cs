/*
 * Builds a command that deletes an item by its unique id. ToBytes serializes the id to JSON, turns
 * those bytes into a string with CharacterEncoder and sends it as the single tag of a table-sized
 * array.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using App;

using Fensatix.Interact.Phone;
using Fensatix.Interact.Utility;

namespace App
{
  class DeleteByIdCommand : PCPCommand
  {
    /// <summary>
    /// Exists only to shape the JSON; the DataMember name gives the key "UniqueID".
    /// </summary>
    [DataContract]
    private class UniqueIdForDelete
    {
      string uniqueId;

      [DataMember (Name = "UniqueID")]
      public string UniqueId
      {
        get
        {
          return uniqueId;
        }

        set
        {
          uniqueId = value;
        }
      }
    }


    readonly string uniqueId;

    public DeleteByIdCommand (string uniqueId) : base ((Command) ConstantTable.Get (37581))
    {
      this.uniqueId = uniqueId;
    }

    protected override bool isValidCommand (Command cmd)
    {
      return (int) cmd == ConstantTable.Get (37565);
    }


    public override byte[] ToBytes ()
    {      
      var stream = new MemoryStream ();
      // Wrapping the id in a one-element list makes the payload a JSON array, for example id "abc"
      // gives [{"UniqueID":"abc"}].
      new DataContractJsonSerializer (typeof (List<UniqueIdForDelete>)).WriteObject (stream, new List<UniqueIdForDelete> ()
        {
          new UniqueIdForDelete (){ UniqueId = uniqueId }
        });

      PCPTag[] tags = new PCPTag [ConstantTable.Get (37569)];

      tags [ConstantTable.Get (37573)] = new PCPTag ((Tag) ConstantTable.Get (37577))
      {
        String = CharacterEncoder.GetString (stream.ToArray ())
      };

      return ToBytes(tags);
    }
  }
}
