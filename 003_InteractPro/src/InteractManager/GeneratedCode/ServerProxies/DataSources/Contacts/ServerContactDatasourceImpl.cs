using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fensatix.Interact.Core.Data.Contacts;
using Fensatix.Interact.Core.Data.PhoneNumbers;
using Fensatix.Interact.Server.RPC.Contacts;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
    public partial class ServerContactDatasourceImpl : ServerContactDatasource
    {
        #region Methods

        private static ContactSyncResult LoadContactImages(ContactSyncResult jsonResultContact,
                                                           GetContactImagesRequest.JSONContactImage jsonContactImage)
        {
            // If the webserver doesn't have an image, skip this contact
            if (jsonContactImage.ErrorCode != GetSourceAccountsRequest.JSONResult.NoErrorCode)
            {
                var trace = Trace.Instance;
                trace.WriteLine("Skipping image for guid '" + jsonContactImage.Guid + "' because the webserver does not have its image: " + jsonContactImage.ErrorCode + ".");
                if (jsonContactImage.ErrorCode == GetContactImagesRequest.JSONContactImage.ErrorCodeUnchanged)
                {
                    ++jsonResultContact.ImageNotUpdatedOnWebserver;
                }
                return jsonResultContact;
            }

            foreach (var contact in jsonResultContact.Contacts.Where(x => x.Guid == jsonContactImage.Guid))
            {
                var contactImageData = new ContactImageParameters();
                contactImageData.MimeType = jsonContactImage.Image.MimeType;
                contactImageData.SetData(Convert.FromBase64String(jsonContactImage.Image.Data));
                contactImageData.Hash = jsonContactImage.Image.Hash;
                var imageData = new ReadonlyContactImageData(contact, contactImageData);
            }

            return jsonResultContact;
        }

        /// <summary>
        ///     Persists all changes made to the proxy since the last call to
        ///     CommitChanges() or Refresh().
        /// </summary>
        public void CommitChanges()
        {
            if (isDisposed)
                return;

            try
            {
                RaiseActivityStarted();

                SafeConfigureSourceAccounts(RefreshSyncState);
            }
            finally
            {
                changesPending = false;

                RaiseActivityEnded();
            }
        }

        private bool HasPendingSourceAccounts()
        {
            lock (syncLock)
            {
                return sourceAccounts.Where(x => x.ServerUIS == 0).Aggregate(false, AccumulateAccountResult);
            }
        }

        protected virtual void ScheduleCommitRetry()
        {
            // Use an inline callback since the timer is always disposed after use
            Timer commitRetryTimer = null; // Allows for modification from within the closure
            TimerCallback timerCallback = state =>
            {
                CommitChanges();
                commitRetryTimer.Dispose();
            };
            commitRetryTimer = new Timer(timerCallback, null, Timeout.Infinite, Timeout.Infinite, "ContactCommitRetry");
        }

        private bool CommitSourceAccounts()
        {
            ApplyAccountChanges();

            List<ServerSourceAccountData> accountsToAdd;
            lock (syncLock)
            {
                accountsToAdd = sourceAccounts.Where(x => x.ServerUIS != 0).ToList();
            }
            if (!accountsToAdd.Any())
                return true;

            // Set new source accounts
            var request = requestFactory.CreateSetSourceAccounts();
            request.AddSourceAccounts(accountsToAdd);
            while (true)
            {
                var result = SendChangesetRequest(request, ChangesetId);
                if (result == null)
                {
                    Trace.Instance.WriteLine("Failed to add new contacts");
                    return false;
                }

                if (result.Status == GetSourceAccountsRequest.JSONResult.NoErrorCode)
                {
                    ApplySourceAccountResults(accountsToAdd, result);
                    return true;
                }

                // An error occurred
                if (result.ErrorCode != SetSourceAccountsRequest.JSONResult.ErrorCodeUnknown)
                {
                    Trace.Instance.WriteLine("Failed to add new contacts: " + result.ErrorCode + " - " + result.ErrorMessage + ".");
                    if (result.ErrorCode == SetSourceAccountsRequest.JSONResult.ErrorCodeSinceUpdated)
                        throw new InvalidOperationException();
                    return false;
                }

                Trace.Instance.WriteLine("Failed to add new contacts, will try again shortly.");
                if (!UpdateFromServer(null))
                    return false;
            }
        }

        private void ApplyAccountChanges()
        {
            lock (syncLock)
            {
                foreach (var account in sourceAccounts.Where(x => x.ReconcileContacts).ToList())
                {
                    account.SetReconcileContacts(false);
                    RemoveAccountContacts(account);
                }
            }
        }

        private bool DeleteSourceAccounts()
        {
            if (!accountsToDelete.Any())
                return true;

            var request = requestFactory.CreateDeleteSourceAccounts();
            request.AddUisList(accountsToDelete);
            DeleteSourceAccountsRequest.JSONResult result;
            while (true)
            {
                result = SendChangesetRequest(request, ChangesetId);
                if (result == null)
                {
                    Trace.Instance.WriteLine("Failed to delete source accounts");
                    return false;
                }

                if (result.Status == GetSourceAccountsRequest.JSONResult.NoErrorCode)
                {
                    var deletedAccounts = result.SourceAccounts.Where(sa => sa.ErrorCode != DeleteSourceAccountsRequest.JSONResult.ErrorCodeValidationFailed).ToList();
                    accountsToDelete.RemoveAll(x => deletedAccounts.Exists(y => y.UniqueId == x.ServerUIS));
                    return true;
                }

                if (result.ErrorCode != DeleteSourceAccountsRequest.JSONResult.ErrorCodeUnknown)
                    break;

                Trace.Instance.WriteLine("Failed to delete source accounts, will try again shortly.");
                if (!UpdateFromServer(null))
                    break;
            }

            Trace.Instance.WriteLine("Failed to delete source accounts" + result.ErrorCode + " - " + result.ErrorMessage + ".");
            return false;
        }

        private static void RemoveAccountContacts(ServerSourceAccountData sourceAccount)
        {
            sourceAccount.Contacts.Where(x => !x.IsDeleted).ToList().ForEach(x => x.Delete());
        }

        private static void ApplySourceAccountResults(IReadOnlyList<ServerSourceAccountData> accountsToUpdate, SetSourceAccountsRequest.JSONResult result)
        {
            var i = 0;
            while (i < accountsToUpdate.Count())
            {
                ApplySourceAccountResult(result.SourceAccounts[i], accountsToUpdate[i]);

                i += 1;
            }
        }

        private static void ApplySourceAccountResult(SetSourceAccountsRequest.JSONResultSourceAccount account, ServerSourceAccountData updatedAccount)
        {
            if (account.ErrorCode != DeleteSourceAccountsRequest.JSONResult.NoErrorCode)
            {
                Trace.Instance.WriteLine("Updated server UIS for account " + updatedAccount + " failed with error code " + account.ErrorCode);
                return;
            }

            updatedAccount.ServerUIS = account.UniqueId;
        }

        private bool ProcessAccount(ServerSourceAccountData sourceAccount)
        {
            var success = UploadAccountContacts(sourceAccount) & SendServerContacts(sourceAccount);
            if (success)
                sourceAccount.MarkSynchronized();
            return success;
        }

        #endregion
    }
}
