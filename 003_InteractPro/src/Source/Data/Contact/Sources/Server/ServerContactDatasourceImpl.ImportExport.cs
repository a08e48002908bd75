using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
   public partial class ServerContactDatasourceImpl : ServerContactDatasource
   {
      private partial class ContactSyncResult
      {
         /// <summary>Whether every batch of the update was loaded.</summary>
         public bool Succeeded => Success;

         /// <summary>Number of updated contacts still to fetch; the batches load every listed id, so none is left once built.</summary>
         public int HasMore { get; set; }

         /// <summary>The server contacts of this batch (their images are fetched after the batch).</summary>
         public List<ServerContactData> Contacts2 { get; } = new List<ServerContactData>();

         /// <summary>Whether the image requests of the batch are all done (a failed request clears it).</summary>
         public bool Completed { get; set; } = true;

         /// <summary>Whether only part of the requested contacts came back (the rest is fetched on the next update).</summary>
         public bool IsPartialSync { get; set; }
      }

      /// <summary>Imports a CSV file into the Fensatix based (personal) account; the caller commits.</summary>
      public int ImportContactsFromCsvFile(string fileName, IReadOnlyDictionary<string, ContactFileFieldType> mapping, bool hasHeader)
      {
         return ImportCsvContacts.ImportFromFile(FensatixBasedSourceAccount, fileName, mapping, hasHeader);
      }

      /// <summary>Imports a vCard file into the Fensatix based (personal) account; the caller commits.</summary>
      public int ImportContactsFromVcardFile(string fileName)
      {
         return ImportVcardContacts.ImportFromFile(FensatixBasedSourceAccount, fileName);
      }

      public int ExportContactsToCsvFile(string fileName)
      {
         return ExportCsvContacts.ExportToFile(FensatixBasedSourceAccount, fileName);
      }

      public int ExportContactsToVcardFile(string fileName)
      {
         return ExportVcardContacts.ExportToFile(FensatixBasedSourceAccount, fileName);
      }
   }
}
