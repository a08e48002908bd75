/*
 * Pushes source-account changes and contact images between local proxy data and the server.
 * CommitChanges raises activity start and end events around the commit and clears the
 * pending-changes flag even if the commit throws. CommitSourceAccounts and DeleteSourceAccounts
 * each send a changeset request in a loop. That loop repeats only when the server reports
 * UnknownError and UpdateFromServer(null) succeeds. Reads and edits of sourceAccounts are done
 * under syncLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fensatix.Interact.Server.RPC.Contacts;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
    public partial class ServerContactDatasourceImpl : ServerContactDatasource
    {
        #region Methods

        /// <summary>
        /// Returns the same result object it was given. For each contact whose ServerUid matches
        /// the image's Uid, it decodes the base64 content, stores it through AddOrReplaceImage and
        /// then clears the contact's dirty flag.
        /// </summary>
        private static ContactSyncResult LoadContactImages(ContactSyncResult jsonResultContact,
                                                           GetContactImagesRequest.JSONContactImage jsonContactImage)
        {
            // If the webserver doesn't have an image, skip this contact
            if (jsonContactImage.RequestStatus != Result.Success)
            {
                var trace = Trace.Instance;
                trace.WriteLine("Skipping image for guid '" + jsonContactImage.Uid + "' because the webserver does not have its image: " + jsonContactImage.RequestStatus + ".");
                // Only Unchanged is counted in ContactsNotModified; any other non-success status
                // is only traced.
                if (jsonContactImage.RequestStatus == Result.Unchanged)
                {
                    ++jsonResultContact.ContactsNotModified;
                }
                return jsonResultContact;
            }

            foreach (var contact in jsonResultContact.Contacts2.Where(x => x.ServerUid == jsonContactImage.Uid))
            {
                var contactImageData = new ContactImageParameters();
                contactImageData.ServerImageId = jsonContactImage.Image.Uid;
                // Convert.FromBase64String throws FormatException if ContentBase64 is not valid
                // base64.
                contactImageData.Bytes = Convert.FromBase64String(jsonContactImage.Image.ContentBase64);
                contactImageData.UniqueId = jsonContactImage.Image.OriginalHash;
                var imageData = contact.AddOrReplaceImage(contactImageData);
                contact.ClearDirtyFlag();
            }

            return jsonResultContact;
        }

        /// <summary>
        ///     Persists all changes made to the proxy since the last call to
        ///     CommitChanges() or Refresh().
        /// </summary>
        public void CommitChanges()
        {
            // After disposal it returns at once: no activity events are raised and changesPending
            // keeps its value.
            if (isDisposed)
                return;

            try
            {
                RaiseActivityStarted();

                SafeConfigureSourceAccounts(RefreshSyncState);
            }
            finally
            {
                // Because this runs in finally, changesPending is reset and ActivityEnded is
                // raised even when configuring throws; the exception still propagates.
                changesPending = false;

                RaiseActivityEnded();
            }
        }

        private bool HasPendingSourceAccounts()
        {
            lock (syncLock)
            {
                // The fold starts from true and skips accounts still holding CreateAccountId. With
                // no other accounts, the result is true.
                return sourceAccounts.Where(x => x.Id != SetSourceAccountsRequest.CreateAccountId).Aggregate(true, AccumulateAccountResult);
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
            commitRetryTimer = new Timer(timerCallback, null, RESPONSE_TIMEOUT_MS, Timeout.Infinite);
        }

        private bool CommitSourceAccounts()
        {
            // Runs first so contacts of accounts no longer used as contact sources are removed
            // before the upload list is built.
            ApplyAccountChanges();

            List<ServerSourceAccountData> accountsToAdd;
            lock (syncLock)
            {
                // Selects new accounts (CreateAccountId) or dirty ones. ToList takes a snapshot
                // under the lock, so the request and the index matching below use a fixed list.
                accountsToAdd = sourceAccounts.Where(x => x.Id == SetSourceAccountsRequest.CreateAccountId || x.IsDirty).ToList();
            }
            if (!accountsToAdd.Any())
                return true;

            // Set new and changed source accounts
            var request = requestFactory.CreateSetSourceAccounts();
            request.Accounts = accountsToAdd;
            while (true)
            {
                // A null result returns false. On Success the per-account results are applied.
                // ContactsOutOfSync throws, and any other error except UnknownError returns false.
                var result = SendChangesetRequest(request, SourceAccountsChangesetId);
                if (result == null)
                {
                    Trace.Instance.WriteLine("Failed to add new contacts");
                    return false;
                }

                if (result.Status == Result.Success)
                {
                    ApplySourceAccountResults(accountsToAdd, result);
                    return true;
                }

                // An error occurred
                if (result.ReasonCode != Result.UnknownError)
                {
                    Trace.Instance.WriteLine("Failed to add new contacts: " + result.ReasonCode + " - " + result.Reason + ".");
                    if (result.ReasonCode == Result.ContactsOutOfSync)
                        throw new InvalidOperationException();
                    return false;
                }

                Trace.Instance.WriteLine("Failed to add new contacts, will try again shortly.");
                // On UnknownError the same request is resent after a server update; a failed
                // update ends the loop with false.
                if (!UpdateFromServer(null))
                    return false;
            }
        }

        private void ApplyAccountChanges()
        {
            lock (syncLock)
            {
                // ToList materializes the matching accounts before RemoveAccountContacts runs on
                // each.
                foreach (var account in sourceAccounts.Where(x => x.IsLocallyManagedAccount && !x.UseAsContactSource && x.Contacts.Any()).ToList())
                {
                    RemoveAccountContacts(account);
                }
            }
        }

        private bool DeleteSourceAccounts()
        {
            if (!accountsToDelete.Any())
                return true;

            var request = requestFactory.CreateDeleteSourceAccounts();
            request.Accounts = accountsToDelete;
            DeleteSourceAccountsRequest.JSONResult result;
            while (true)
            {
                result = SendChangesetRequest(request, SourceAccountsChangesetId);
                if (result == null)
                {
                    Trace.Instance.WriteLine("Failed to delete source accounts");
                    return false;
                }

                if (result.Status == Result.Success)
                {
                    // Every account not reported as ValidationFailed counts as deleted and leaves
                    // accountsToDelete. ValidationFailed ones stay queued for a later call.
                    var deletedAccounts = result.Accounts.Where(sa => sa.RequestStatus != Result.ValidationFailed).ToList();
                    accountsToDelete.RemoveAll(x => deletedAccounts.Exists(y => y.Id == x.Id));
                    return true;
                }

                // A non-UnknownError failure, or a failed server update, leaves the loop and is
                // traced below with its reason.
                if (result.ReasonCode != Result.UnknownError)
                    break;

                Trace.Instance.WriteLine("Failed to delete source accounts, will try again shortly.");
                if (!UpdateFromServer(null))
                    break;
            }

            Trace.Instance.WriteLine("Failed to delete source accounts" + result.ReasonCode + " - " + result.Reason + ".");
            return false;
        }

        private static void RemoveAccountContacts(ServerSourceAccountData sourceAccount)
        {
            // Iterates over a copy, so removals made by RemoveContact do not disturb the
            // enumeration.
            sourceAccount.Contacts.ToList().ForEach(sourceAccount.RemoveContact);
        }

        private static void ApplySourceAccountResults(IReadOnlyList<ServerSourceAccountData> accountsToUpdate, SetSourceAccountsRequest.JSONResult result)
        {
            var i = 0;
            // Pairs results with sent accounts by position, so result.Accounts needs at least as
            // many entries. For example, three sent accounts use indices 0, 1 and 2.
            while (i < accountsToUpdate.Count())
            {
                ApplySourceAccountResult(result.Accounts[i], accountsToUpdate[i]);

                i += 1;
            }
        }

        private static void ApplySourceAccountResult(SetSourceAccountsRequest.JSONResultSourceAccount account, ServerSourceAccountData updatedAccount)
        {
            // A failed entry is only traced; its local account data is left as it was.
            if (account.RequestStatus != Result.Success)
            {
                Trace.Instance.WriteLine("Updated server UIS for account " + updatedAccount + " failed with error code " + account.RequestStatus);
                return;
            }

            updatedAccount.UpdateFromSetSourceAccountsResult(account);
        }

        private bool ProcessAccount(ServerSourceAccountData sourceAccount)
        {
            // The non-short-circuit & runs both uploads even when the first fails. The dirty flag
            // is cleared only if both succeed.
            var success = UploadAccountContacts(sourceAccount) & SendServerContacts(sourceAccount);
            if (success)
                sourceAccount.ClearDirtyFlag();
            return success;
        }

        #endregion
    }
}
