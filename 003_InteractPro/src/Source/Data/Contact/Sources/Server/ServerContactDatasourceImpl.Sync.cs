using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Server;
using Fensatix.Interact.Server.RPC.Contacts;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
   public partial class ServerContactDatasourceImpl : ServerContactDatasource
   {
      /// <summary>
      /// The status and reason codes of the contacts service: "status" of a reply, "requestStatus" of each
      /// contact or account in it, "reasonCode" of a refused request.
      /// </summary>
      private static class Result
      {
         public const string Success = "success";
         /// <summary>The server did not know the change set sent; update from the server and try again.</summary>
         public const string UnknownError = "unknownChangeset";
         /// <summary>Contacts changed on the server since the client's last update.</summary>
         public const string ContactsOutOfSync = "outOfSync";
         public const string ImageBelongsToOtherContact = "imageBelongsToOtherContact";
         public const string BadImage = "badImage";
         public const string InvalidContactSource = "invalidContactSource";
         public const string ValidationFailed = "validationFailed";
         /// <summary>The image on the server is the one the client has.</summary>
         public const string Unchanged = "unchanged";
      }

      private partial class ContactSyncResult
      {
         /// <summary>Contacts of the batch the server did not return (they are fetched on the next update).</summary>
         public int TotalContacts { get; set; }
      }

      private sealed partial class ContactPhoneNumbersFilter
      {
         /// <summary>Tells the contact's numbers that differ from one number of the server's copy.</summary>
         private sealed class PhoneNumberValueMatcher
         {
            public GetContactsRequest.JSONPhoneNumber phoneNumber;

            internal bool MatchesPhoneNumberValue(ReadonlyContactPhoneNumberData number)
            {
               return number.PhoneNumber != phoneNumber.PhoneNumber;
            }
         }
      }

      /// <summary>The device and user of the local contacts database the server contacts are kept for.</summary>
      public string DeviceID { get; set; }

      public string UserID { get; set; }

      /// <summary>Whether the server keeps contacts for its users.</summary>
      private bool CanDownloadOnline
      {
         get { return server != null && server.FeatureAllowed(ServerFeature.Contacts2); }
      }

      /// <summary>
      /// Keeps the change set of the source accounts the server last sent; an empty one (a reset) also forgets the
      /// contacts' change set, so the next update asks the server for every contact.
      /// </summary>
      private static void ReloadData(ServerContactDatasourceImpl datasource, string sourceAccountsChangesetId)
      {
         datasource.SourceAccountsChangesetId = sourceAccountsChangesetId ?? string.Empty;
         if (string.IsNullOrEmpty(sourceAccountsChangesetId))
            datasource.ServerChangesetId = string.Empty;
      }

      private static void ContactsChanged(ServerContactDatasourceImpl datasource)
      {
         datasource.contactsChanged?.Invoke(datasource, datasource.ServerChangesetId);
      }

      /// <summary>Tells the listeners that contacts changed; a null change set asks them to update from the server.</summary>
      private void OnContactsHaveChanged(string changesetId = null)
      {
         contactsChanged?.Invoke(this, changesetId);
      }

      /// <summary>The contacts of the server's change set are in: the accounts are clean and the listeners told.</summary>
      private void SetAndSendUpdatedStatus()
      {
         lock (syncLock)
         {
            foreach (var account in sourceAccounts.Where(a => !a.ServerContacts.Any(c => c.IsDirty)))
            {
               account.ClearDirtyFlag();
            }
         }
         ContactsChanged(this);
      }

      private void RaiseReloadEntireContactsList()
      {
         contactsChanged2?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// Runs a commit of the source accounts and contacts on the contacts thread; a refused or failed request
      /// is logged and the commit is tried again later.
      /// </summary>
      private void SafeConfigureSourceAccounts(Action configure)
      {
         Exec(() =>
         {
            try
            {
               configure();
            }
            catch (RpcException)
            {
               Trace.Instance.Error("contacts: the server failed the commit, trying again shortly.");
               ScheduleCommitRetry();
            }
            catch (UnknownServerException ex)
            {
               Trace.Instance.Error("contacts: the server refused the image of contact " + ex.Message + ".");
               ScheduleCommitRetry();
            }
            catch (InvalidOperationException)
            {
               Trace.Instance.Error("contacts: source accounts changed on the server, updating before the next commit.");
               UpdateFromServer(null);
               ScheduleCommitRetry();
            }
         });
      }

      private T SendChangesetRequest<T>(ContactsRpcRequestWithSourceAccounts<T> request, string changesetId)
      {
         request.LastChangesetId = changesetId ?? "";
         return SendRequest<T>(request);
      }

      /// <summary>A new source account, created on the server at the next commit.</summary>
      private SourceAccountData AddServerSourceAccount(SourceAccountParameters parameters)
      {
         var account = new ServerSourceAccountData(this, parameters);
         lock (syncLock)
         {
            sourceAccounts.Add(account);
         }
         alwaysDirty = true;
         changesPending = true;
         return account;
      }

      /// <summary>Drops a source account here; the server deletes it at the next commit.</summary>
      private void RemoveSourceAccount(ReadonlySourceAccountData source)
      {
         lock (syncLock)
         {
            var account = sourceAccounts.FirstOrDefault(a => a.Id == source.Id);
            if (account == null)
               return;
            sourceAccounts.Remove(account);
            if (account.Id != SetSourceAccountsRequest.CreateAccountId)
               accountsToDelete.Add(account);
         }
         alwaysDirty = true;
         changesPending = true;
      }

      /// <summary>A contact the server deleted leaves its account without being sent back.</summary>
      private static void RemoveDeletedContact(ServerContactData contact)
      {
         var account = (ServerSourceAccountData)contact.Source;
         account.RemoveContact(contact);
         account.CompleteRemoval(new[] { contact.ServerUid });
      }
   }
}
