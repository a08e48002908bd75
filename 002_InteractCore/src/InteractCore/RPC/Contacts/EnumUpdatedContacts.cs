/*
 * Builds the request body and parses the reply for the contacts RPC that lists contact changes
 * since a given changeset id. A caller sets LastChangesetId and then calls Invoke. Invoke sets the
 * method name, builds the URL from it and initializes the base request. createContent serializes
 * the changeset id into the request body, and generateObjects deserializes the reply into Results.
 * JSONSourceAccount packs an account's sharing settings into a single storageClass bit mask, and
 * its Boolean properties read those bits back out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fensatix.Interact.Data.Contacts;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using Fensatix.Utility;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.Server.RPC.Contacts
{
   [DataContract]
   public class JSONSourceAccount
   {
      /// <summary>
      /// These are bit flags combined into StorageClass. Each is a distinct power of two, so adding
      /// different flags gives the same value as OR-ing them.
      /// </summary>
      private const int STORAGE_CLASS_UNKNOWN = 0;
      private const int STORAGE_CLASS_LOCAL = 1;
      private const int STORAGE_CLASS_GLOBAL = 2;
      private const int STORAGE_CLASS_CONTACT_IMAGES = 4;
      private const int STORAGE_CLASS_DECISION_NOT_YET_MADE = 8;

      public JSONSourceAccount()
      {
      }

      /// <summary>
      /// Copies the account into its wire form. A group other than Shared only logs an error and
      /// construction continues. _groupStrings holds only Personal, Shared and Group, so any other
      /// group value throws KeyNotFoundException at the lookup below.
      /// </summary>
      public JSONSourceAccount(ReadonlySourceAccountData account)
      {
         Id = account.Id;
         Source = account.SourceName;
         if (account.Group != ContactGroup.Shared)
         {
            Trace.Instance.TraceError("JSONSourceAccount was initialized for an unsupported group. " + account.Group);
         }
         Group = _groupStrings[account.Group];
         StorageClass = computeStorageClass(account);
         SourceDevice = account.DeviceName;
         SourceDeviceDescription = account.DeviceNameDescription;
      }

      private static readonly Dictionary<ContactGroup, string> _groupStrings = new Dictionary<ContactGroup, string>
         {
            { ContactGroup.Personal, "Personal" },
            { ContactGroup.Shared, "Localized Shared" },
            { ContactGroup.Group, "Localized Group" }
         };


      [DataMember(Name = "id")]
      public int Id { get; set; }

      [DataMember(Name = "source")]
      public string Source { get; set; }

      [DataMember(Name = "group")]
      public string Group { get; set; }

      [DataMember(Name = "storageClass")]
      public int StorageClass { get; set; }

      [DataMember(Name = "sourceDevice")]
      public string SourceDevice { get; set; }

      [DataMember(Name = "sourceDeviceDesc")]
      public string SourceDeviceDescription { get; set; }

      public string SourceName { get { return Source; } }
      /// <summary>
      /// Each of these properties tests one bit of StorageClass, reversing computeStorageClass. For
      /// example, StorageClass 9 makes VisibleLocally and SharingDecisionPending true and the other
      /// two false.
      /// </summary>
      public bool SharingDecisionPending { get { return (StorageClass & STORAGE_CLASS_DECISION_NOT_YET_MADE) != 0; } }
      public bool SharedGlobally { get { return (StorageClass & STORAGE_CLASS_GLOBAL) != 0; } }
      public bool VisibleLocally { get { return (StorageClass & STORAGE_CLASS_LOCAL) != 0; } }
      public bool ImagesShared { get { return (StorageClass & STORAGE_CLASS_CONTACT_IMAGES) != 0; } }
      public string DeviceName { get { return SourceDevice; } }
      public string DeviceNameDescription { get { return SourceDeviceDescription; } }

      public bool IsLocallyManagedAccount { get { return ContactUtils.IsLocallyManagedDevice(SourceDevice); } }

      /// <summary>
      /// Adds the flag for each condition that holds. Note that the last flag is added when the
      /// decision has not been made. For example, visible locally, images shared and no decision
      /// yet gives 1 + 4 + 8 = 13. Not visible, not shared, no images and a decision made gives 0.
      /// </summary>
      private static int computeStorageClass(ReadonlySourceAccountData account)
      {
         int classCode = STORAGE_CLASS_UNKNOWN;
         if (account.VisibleLocally)
         {
            classCode += STORAGE_CLASS_LOCAL;
         }
         if (account.SharedGlobally)
         {
            classCode += STORAGE_CLASS_GLOBAL;
         }
         if (account.ImagesShared)
         {
            classCode += STORAGE_CLASS_CONTACT_IMAGES;
         }
         if (!account.SharingDecisionMade)
         {
            classCode += STORAGE_CLASS_DECISION_NOT_YET_MADE;
         }
         return classCode;
      }
   }

   [DataContract]
   public class JSONSourceAccounts
   {
      /// <summary>
      /// Converts each account through the JSONSourceAccount constructor, so its group lookup
      /// applies to every element. The sequence is enumerated once into an array.
      /// </summary>
      public JSONSourceAccounts(IEnumerable<ReadonlySourceAccountData> accounts, string chagesetId)
      {
         Accounts = accounts.Select(a => new JSONSourceAccount(a)).ToArray();
         ChangesetId = chagesetId;
      }

      /// <summary>
      /// Takes accounts that are already converted and copies them into a new array.
      /// </summary>
      public JSONSourceAccounts(IEnumerable<JSONSourceAccount> accounts, string chagesetId)
      {
         Accounts = accounts.ToArray();
         ChangesetId = chagesetId;
      }

      [DataMember(Name = "changesetId")]
      public string ChangesetId { get; set; }

      [DataMember(Name = "accounts")]
      public JSONSourceAccount[] Accounts { get; set; }
   }

   public class EnumUpdatedContactsRequest : ContactsRpcServerRequest, ContactsRpcRequestWithChangesetId<EnumUpdatedContactsRequest.JSONResult>
   {
      private const string CONTACTS_RPC_URL = "/rpc/contacts/contacts.rpc";

      #region public members
      public EnumUpdatedContactsRequest()
      {
      }

      public String ContactsRequestMethod
      {
         get { return "/rpc/contacts.enumupdatedcontactsevents"; }
      }

      /// <summary>
      /// Can be set from outside but only read inside this class. createContent reads it to fill
      /// the lastChangesetId field of the request body.
      /// </summary>
      public string LastChangesetId { private get; set; }
      public JSONResult Results { get; private set; }

      /// <summary>
      /// Method must be assigned before initialize runs, because initialize builds the URL from it.
      /// If base initialization fails, the base request is never sent and Aborted is returned.
      /// </summary>
      public InvokeResult Invoke(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler)
      {
         Method = ContactsRequestMethod;
         if (!initialize(serverInfo))
         {
            return InvokeResult.Aborted;
         }
         return base.Invoke(handler);
      }
      #endregion

      #region Internal Members

      /// <summary>
      /// EnumUpdatedContactsEvents returns the accounts with any updated contacts, plus a server-side
      /// changeset id to use for subsequent requests to EnumUpdatedContactsEvents.
      /// This is the JSON returned by the RPC.
      /// </summary>
      [DataContract]
      public class JSONResult
      {
         public JSONResult()
         {
         }

         [DataMember(Name = "status")]
         public string Status { get; set; }

         [DataMember(Name = "currentChangesetId")]
         public string CurrentChangesetId { get; set; }

         [DataMember(Name = "sourceAccounts")]
         public JSONSourceAccounts SourceAccounts { get; set; }

         [DataMember(Name = "maxPersonalContactsStorageInBytes")]
         public int MaxPersonalContactsStorageInBytes { get; set; }

         [DataMember(Name = "freePersonalContactsStorageInBytes")]
         public int FreePersonalContactsStorageInBytes { get; set; }

         [DataMember(Name = "updatedContacts")]
         public JSONSourceAccountContacts[] UpdatedContacts { get; set; }

         [DataMember(Name = "deletedContacts")]
         public string[] DeletedContacts { get; set; }

         [DataMember(Name = "reasonCode")]
         public string ReasonCode { get; set; }

         [DataMember(Name = "reason")]
         public string Reason { get; set; }
      }

      [DataContract]
      public class JSONSourceAccountContacts
      {
         public JSONSourceAccountContacts()
         {
         }

         [DataMember(Name = "sourceAccountId")]
         public int SourceAccountId { get; set; }

         [DataMember(Name = "contactUIDs")]
         public string[] ContactUids { get; set; }
      }

      /// <summary>
      /// Serializable class representing the exact structure of the JSON that gets sent to
      /// the RPC.
      /// </summary>
      [DataContract]
      private class JSONRequest
      {
         /// <summary>
         /// Holds the changeset id that is written as the only field of the request JSON.
         /// </summary>
         internal JSONRequest(string cId)
         {
            LastChangesetId = cId;
         }

         [DataMember(Name = "lastChangesetId")]
         internal string LastChangesetId;
      }

      private bool initialize(ServerLoginInfo serverInfo)
      {
         // With the constants above, this gives
         // "/rpc/contacts/contacts.rpc?method=/rpc/contacts.enumupdatedcontactsevents".
         URL = CONTACTS_RPC_URL + "?method=" + Method;
         return base.Initialize(serverInfo);
      }

      /// <summary>
      /// Returns the URL alone, whatever user and password are passed in.
      /// </summary>
      protected override string requestDetails(string user, string pwd)
      {
         return URL;
      }

      protected override byte[] createContent()
      {
         // create the serializable structure
         JSONRequest jsonContent = new JSONRequest(LastChangesetId);

         // Serialize into byte stream
         MemoryStream ms = new MemoryStream();
         // Produces a body of the form {"lastChangesetId":"..."}. A null LastChangesetId is
         // written as a JSON null value.
         DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(JSONRequest));
         ser.WriteObject(ms, jsonContent);
         byte[] content = ms.ToArray();

         // Logs the full outgoing body at verbose level.
         Trace.Instance.TraceVerbose("JSON message for EnumUpdatedContactsEvents: " + CharacterEncoder.GetString(content));

         return content;
      }

      /// <summary>
      /// Returns true only when the bytes deserialize to a non-null JSONResult. When parsing
      /// throws, the raw body and the exception message are logged and false is returned. In that
      /// case Results is not assigned and keeps whatever value it held before.
      /// </summary>
      protected override bool generateObjects(byte[] bytes)
      {
         // The message received from the server
         Trace.Instance.TraceVerbose("EnumUpdatedContactsEvents response = " + CharacterEncoder.GetString(bytes));

         bool success = false;
         MemoryStream memStream = new MemoryStream(bytes);
         var ser = new DataContractJsonSerializer(typeof(JSONResult));
         memStream.Position = 0;
         try
         {
            // "as" gives null instead of throwing if the deserialized object is not a JSONResult,
            // and the null check below then leaves success false.
            Results = ser.ReadObject(memStream) as JSONResult;
            if (Results != null)
            {
               success = true;
            }
         }
         catch (Exception ex)
         {
            Trace.Instance.TraceError("Couldn't read JSON EnumUpdatedContactsEvents response message: " + CharacterEncoder.GetString(bytes));
            Trace.Instance.TraceError("Expected object of type: JSONResult: " + ex.Message);
         }
         return success;
      }
      #endregion
   }
}
