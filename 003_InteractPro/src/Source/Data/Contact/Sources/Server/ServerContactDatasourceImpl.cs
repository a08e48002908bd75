/*
 * Pushes an account's pending contact deletions and edits to the server in batches of at most
 * MaxContactsToTransmit. It picks the system-contacts or the regular set-contacts request by
 * account type. In each upload, the first failed batch ends the whole upload. Per-contact results
 * are applied by index; some statuses clear data, resend a single contact or throw. The class also
 * routes work onto its execution thread and walks source accounts under syncLock. It runs the
 * commit, delete and pending steps of a sync in order, raising contactsChanged only when all three
 * succeed while online download is possible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Properties;
using Fensatix.Interact.Server.RPC.Contacts;
using Fensatix.Interact.Threading;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
   public partial class ServerContactDatasourceImpl : ServerContactDatasource, ContactDatasource, ReadonlyContactDatasourceSupportsAccountDeletion, ReadonlyContactDatasource
   {
      private partial class ContactSyncResult
      {
         private int contactsNotModified;
         /// <summary>
         /// Created once and exposed only as a reference, so callers fill this same list through
         /// ContactsNeedingImages rather than replacing it.
         /// </summary>
         private readonly List<ContactData> contactsNeedingImages = new List<ContactData>();
         public bool Success { get; set; }
         public List<ContactData> ContactsNeedingImages { get { return contactsNeedingImages; } }
      }

      private bool UploadAccountContacts(ServerSourceAccountData account)
      {
         // Copies the removed contacts into a list so Skip/Take batching works over a fixed
         // snapshot; with a limit of 100, 250 removals go out as 100, 100 and 50, and a failed
         // batch stops the rest.
         var deletedContacts = account.RemovedContacts.ToList();
         if (!deletedContacts.Any()) return true;

         var position = 0;
         while (position < deletedContacts.Count)
         {
            var batch = deletedContacts
               .Skip(position)
               .Take(MaxContactsToTransmit)
               .ToList();
            if (!UploadContactBatch(account, batch)) return false;
            position = position + MaxContactsToTransmit;
         }
         return true;
      }

      private bool UploadContactBatch(ServerSourceAccountData account, List<ContactData> deletedContacts)
      {
         if (!deletedContacts.Any()) return true;

         var rpc = requestFactory.CreateDeleteContacts();
         rpc.SetContactIds(deletedContacts.Select(contact => contact.ServerUid));

         var result = SendRequest(rpc);
         if (result == null)
         {
            Trace.Instance.LogError(Resources.DeleteContactsFailed);
            return false;
         }

         if (result.Status == Result.Success)
         {
            // Only the returned uids that the predicate accepts are converted and handed to
            // CompleteRemoval; any other returned uids are ignored here.
            var deleted = result.ContactUids.Where(PredicateCache.Instance.IsDeletedContactUid).Select(PredicateCache.Instance.GetDeletedContactUid);
            account.CompleteRemoval(deleted);
            return true;
         }

         // Any non-success status is logged with its reason code and reported as failure, and
         // CompleteRemoval is not called for this batch.
         Trace.Instance.LogError(Resources.DeleteContactsUnexpectRpcResult + result.ReasonCode);

         return false;
      }

      private bool SendServerContacts(ServerSourceAccountData account)
      {
         // Only dirty contacts are sent; with none, no request goes out and the step counts as a
         // success.
         var updatedContacts = account.ServerContacts.Where(c => c.IsDirty).ToList();
         if (!updatedContacts.Any()) return true;

         // this device's own accounts (its Outlook folders) send whole contacts, as the personal account does
         if (!account.IsFensatixBased() && !account.IsLocallyManagedAccount)
         {
            return SendContactBatchLegacy(updatedContacts);
         }
         return SendContactBatches(updatedContacts);
      }
      private bool SendContactBatches(IReadOnlyList<ServerContactData> updatedContacts)
      {
         var position = 0;
         while (position < updatedContacts.Count)
         {
            if (!SendContactBatch(updatedContacts.Skip(position).Take(MaxContactsToTransmit).ToList())) return false;
            position = position + MaxContactsToTransmit;
         }
         return true;
      }

      private bool SendContactBatch(IReadOnlyList<ServerContactData> updatedContacts)
      {
         var rpc = requestFactory.CreateSetContacts();
         rpc.Contacts = updatedContacts;
         return HandleSetContactsResult(rpc, updatedContacts);
      }

      private bool HandleSetContactsResult(ContactsRpcRequest<JSONSetContactsResult> rpc, IReadOnlyList<ServerContactData> updatedContacts)
      {
         // An empty batch succeeds without a request being sent.
         if (!updatedContacts.Any()) return true;

         var result = SendRequest(rpc);
         if (result == null)
         {
            Trace.Instance.LogError(Resources.UpdateContactsFailed);
            return false;
         }

         if (result.Status == Result.Success)
         {
            return VerifyContactResults(updatedContacts, result);
         }

         Trace.Instance.LogError(Resources.UpdateContactsUnexpectRpcResult + result.ReasonCode);
         // UnknownError escapes as an RpcException instead of a false return, so it also aborts
         // the caller's batch loop.
         if (result.ReasonCode == Result.UnknownError)
         {
            throw new RpcException();
         }

         return false;
      }

      private bool SendContactBatchLegacy(IReadOnlyList<ServerContactData> updatedContacts)
      {
         for (var position = 0; position < updatedContacts.Count; position = position + MaxContactsToTransmit)
         {
            var batch = updatedContacts.Skip(position).Take(MaxContactsToTransmit).ToList();
            var rpc = requestFactory.CreateSetSystemContacts();
            rpc.Contacts = batch;
            if (!HandleSetContactsResult(rpc, batch)) return false;
         }
         return true;
      }

      private bool VerifyContactResults(IReadOnlyList<ServerContactData> updatedContacts, JSONSetContactsResult result)
      {
         // Results are matched to contacts by position, so the server's Contacts array must be in
         // request order and at least as long as the batch. The first failing contact stops the
         // loop, and later contacts in the batch keep their dirty flag.
         for (int i = 0; i < updatedContacts.Count; i = i + 1)
         {
            if (!ApplyContactResult(result.Contacts[i], updatedContacts[i])) return false;
         }
         return true;
      }

      private bool ApplyContactResult(JSONSetContactsResultContact changedContact, ServerContactData contact)
      {
         switch (changedContact.RequestStatus)
         {
            // The server's values are copied onto the contact before its dirty flag is cleared, so
            // it is not picked up by the next IsDirty filter.
            case Result.Success:
               contact.UpdateFromSetContactsResult(changedContact);
               contact.ClearDirtyFlag();
               return true;

            default:
               Trace.Instance.LogError(Resources.UpdateContactFailedOn + contact.ServerUid + Resources.InClass + changedContact.RequestStatus);
               switch (changedContact.RequestStatus)
               {
                  case Result.UnknownError:
                     throw new RpcException();
                  // ContactsOutOfSync and ImageBelongsToOtherContact are handled locally and then
                  // fall through to a false return, as do statuses not listed here.
                  case Result.ContactsOutOfSync:
                     OnContactsHaveChanged(null);
                     break;
                  case Result.ImageBelongsToOtherContact:
                     contact.ClearImage();
                     break;
                  case Result.BadImage:
                     // The dirty flag is cleared before throwing, so this contact is no longer
                     // selected as dirty after the exception.
                     contact.ClearDirtyFlag();
                     throw new UnknownServerException(contact.ServerUid);
                  case Result.InvalidContactSource:
                     // The contact is re-marked dirty and resent on its own, and that single
                     // request's outcome becomes this contact's result.
                     return SendSingleContact(contact);
               }
               return false;
         }
      }

      private bool SendSingleContact(ServerContactData contact)
      {
         contact.MarkDirty();
         var contacts = new[] { contact };
         // Unlike SendServerContacts, this choice looks only at IsFensatixBased, and both requests
         // are built directly rather than through requestFactory.
         if (!contact.Source.IsFensatixBased())
         {
            var systemRpc = new SetSystemContactsRequest();
            systemRpc.Contacts = contacts;
            return HandleSetContactsResult(systemRpc, contacts);
         }
         var rpc = new SetContactsRequest();
         rpc.Contacts = contacts;
         return HandleSetContactsResult(rpc, contacts);
      }

      public virtual void Exec(Action action)
      {
         // Runs the action on executionThread; Exec<T> below does the same and returns the
         // function's value.
         executionThread.Exec(() =>
         {
            action();
         });
      }

      protected virtual T Exec<T>(Func<T> func)
      {
         return executionThread.Exec(() => func());
      }

      public void Dispose()
      {
         // isDisposed is set before the thread is disposed.
         isDisposed = true;
         executionThread.Dispose();
      }

      private void ProcessAccounts()
      {
         alwaysDirty = false;

         lock (syncLock)
         {
            // Accounts are processed while holding syncLock, which ClearAccounts also takes, so
            // the list is not cleared mid-loop; ProcessAccount's result is discarded here.
            foreach (var account in sourceAccounts) ProcessAccount(account);
         }
      }

      private void ClearAccounts()
      {
         // Data is reloaded before the list is emptied, and listeners are told afterwards;
         // contactsChanged carries ServerChangesetId and fires only when online download is
         // possible.
         ReloadData(this, "");
         lock (syncLock)
         {
            sourceAccounts.Clear();
         }
         OnContactsHaveChanged(null);
         if (CanDownloadOnline)
         {
            contactsChanged?.Invoke(this, ServerChangesetId);
         }
      }

      private void RefreshSyncState()
      {
         changesPending = false;

         // When online download isn't possible, the method returns with changesPending cleared and
         // no notification.
         if (!CanDownloadOnline)
         {
            return;
         }

         // Each step runs only if the previous one returned true: commit, then delete, then the
         // pending check. changesPending is set to false again afterwards, whatever the steps did
         // to it.
         var account = CommitSourceAccounts();
         if (account)
         {
            account = DeleteSourceAccounts();
         }
         if (account)
         {
            account = HasPendingSourceAccounts();
         }
         changesPending = false;
         // CanDownloadOnline is checked again because the steps ran in between; on any failure
         // OnContactsHaveChanged is called instead.
         if (account && CanDownloadOnline)
         {
            contactsChanged?.Invoke(this, ServerChangesetId);
         }
         else
         {
            OnContactsHaveChanged();
         }
      }

      private bool AccumulateAccountResult(bool success, ServerSourceAccountData account)
      {
         // The non-short-circuit & calls ProcessAccount even when success is already false, so
         // false & true still processes the account and yields false.
         return success & ProcessAccount(account);
      }
   }
}
