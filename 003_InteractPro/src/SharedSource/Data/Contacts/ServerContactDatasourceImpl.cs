/*
 * Fetches changed contacts from the server by change set id and brings the local list of source
 * accounts into line with what the server sends. RequestUpdatedContacts sends an enumeration
 * request with the last known change set id. If the server answers "allchangesgiven" or
 * "maxchangesexceeded", it resends once with an empty id; on "resetrequired" it clears every
 * account. Each request runs through SendRequest inside the server's authentication error
 * handling, and a failed request comes back as default. ApplySourceAccounts updates, adds and
 * removes accounts under syncLock and sets alwaysDirty on any change. BuildContactsBatchFromIds
 * loads contact ids in chunks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Server;
using Fensatix.Interact.Server.RPC.Contacts;
using Fensatix.Interact.Threading;
using Fensatix.Serialization;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Contacts
{
    public partial class ServerContactDatasourceImpl : ServerContactDatasource
    {
        private EnumUpdatedContactsRequest.JSONResult RequestUpdatedContacts(string changesetId)
        {
            CrashTestInstigator.PossiblyInstigateCrash(CrashTestLocation.UpdateContacts);
            // One request object serves both passes, because SendChangesetRequest overwrites
            // LastChangesetId before each send.
            ContactsRpcRequestWithChangesetId<EnumUpdatedContactsRequest.JSONResult> request = this.requestFactory.CreateEnumUpdatedContacts();

            // First pass
            EnumUpdatedContactsRequest.JSONResult result = this.SendChangesetRequest<EnumUpdatedContactsRequest.JSONResult>(request, changesetId);
            // Null here means the request itself failed, since SendRequest returned default. Null
            // and Success are passed back unchanged so the caller can tell them apart.
            if (result == null || result.Status == Result.Success)
            {
                return result;
            }
            switch (result.Status)
            {
                case "allchangesgiven":
                case "maxchangesexceeded":
                    {
                        // Second pass without a change set id
                        Trace.Instance.Error("contacts: Received out of date status for change set id '" + changesetId + "'.  Server change set = '" + result.CurrentChangesetId + "'");
                        // On this second pass any status other than Success, or a null result,
                        // ends with null.
                        result = this.SendChangesetRequest<EnumUpdatedContactsRequest.JSONResult>(request, "");
                        if (result == null || result.Status == Result.Success)
                        {
                            return result;
                        }

                        Trace.Instance.Error("contacts: Second pass request failed with error '" + result.Status + "'.  Server change set = '" + result.CurrentChangesetId + "'");
                        return null;
                    }
                case "resetrequired":
                    {
                        Trace.Instance.Info("contacts: Resetting source accounts for change set id '" + changesetId + "'.  Server change set = '" + result.CurrentChangesetId + "'");
                        // All local accounts are dropped and null is returned, so the caller gets
                        // no contacts for this round.
                        this.ClearAccounts2();
                        return null;
                    }
                // Any status not handled above is logged and turned into null.
                default:
                    {
                        Trace.Instance.Error("contacts: Received for change set id '" + changesetId + "' server status '" + result.Status + "'.  Treating this as an unexpected error.  Server change set = '" + result.CurrentChangesetId + "'");
                        return null;
                    }
            }
        }
        private void ClearAccounts2()
        {
            // ReloadData gets an empty change set id before the list is cleared. Both change
            // events are raised after the lock is released, so their handlers run outside
            // syncLock.
            ReloadData(this, "");
            lock (this.syncLock)
            {
                this.sourceAccounts.Clear();
            }
            ContactsChanged(this);
            if (this.contactsChanged2 != null)
            {
                this.contactsChanged2(this, EventArgs.Empty);
            }
        }
        private T SendChangesetRequest<T>(ContactsRpcRequestWithChangesetId<T> request, string changesetId)
        {
            // A null change set id is sent as an empty string.
            request.LastChangesetId = changesetId ?? ("");
            return SendRequest<T>(request);
        }
        private T SendRequest<T>(ContactsRpcRequest<T> request)
        {
            // Any outcome other than Success yields default(T), which is null for reference result
            // types.
            if (DoRequestWithErrorHandling(request) == InvokeResult.Success)
            {
                return request.Results;
            }

            Trace.Instance.Error("contacts: Request '" + request.ContactsRequestMethod + "' failed after handling authentication failure.");
            return default(T);
        }
        protected virtual InvokeResult DoRequestWithErrorHandling<TA>(ContactsRpcRequest<TA> request)
        {
            InvokeResult result = InvokeResult.Success;
            // result starts as Success and is set by the delegate. If the handler never calls the
            // delegate, Success is reported. If it calls it more than once, the last outcome wins.
            this.server.DoWithAuthenticationErrorHandling(delegate (AuthenticationErrorHandler handler)
            {
                result = handler.InvokeCommand(request);
            });
            return result;
        }
        private void ApplySourceAccounts(JSONSourceAccounts accounts)
        {
            if (accounts == null)
            {
                return;
            }

            // The new change set id goes to ReloadData before any account is changed.
            ReloadData(this, accounts.ChangesetId);
            JSONSourceAccount[] updatedAccounts = accounts.Accounts;
            for (int index = 0; index < updatedAccounts.Length; index++)
            {
                JSONSourceAccount account = updatedAccounts[index];
                // A local account with the same id has each field compared with the server copy
                // and overwritten when it differs. Accounts without a local match are added in the
                // lock block below.
                ServerSourceAccountData accountData = FindAccountByIndex(account.Id);
                if (accountData != null)
                {
                    bool isVisibleLocally = IsVisibleLocallySet(account);
                    if (isVisibleLocally != accountData.VisibleLocally)
                    {
                        accountData.VisibleLocally = isVisibleLocally;
                        alwaysDirty = true;
                    }
                    if (IsVisibleLocallySet(account) != accountData.VisibleLocally)
                    {
                        accountData.VisibleLocally = IsVisibleLocallySet(account);
                        alwaysDirty = true;
                    }
                    if (IsSharedGloballySet(account) != accountData.SharedGlobally)
                    {
                        accountData.SharedGlobally = IsSharedGloballySet(account);
                        alwaysDirty = true;
                    }
                    if (IsImagesSharedSet(account) != accountData.ImagesShared)
                    {
                        accountData.ImagesShared = IsImagesSharedSet(account);
                        alwaysDirty = true;
                    }
                    // SharingDecisionMade is the inverse of SharingDecisionPending, so equal
                    // values mean the two disagree. For example, pending true and made true sets
                    // made to false.
                    if (account.SharingDecisionPending == accountData.SharingDecisionMade)
                    {
                        accountData.SharingDecisionMade = !account.SharingDecisionPending;
                        alwaysDirty = true;
                    }
                    if (account.DeviceNameDescription != accountData.DeviceNameDescription)
                    {
                        accountData.DeviceNameDescription = account.DeviceNameDescription;
                        alwaysDirty = true;
                    }
                }
            }

            lock (this.syncLock)
            {
                // A new account is added only if its Group is non-null and is a key of
                // ContactGroupConverter.StringToEnum; others are skipped. FindAccountByIndex takes
                // syncLock again, which C# lock allows on the same thread.
                foreach (JSONSourceAccount newAccount in updatedAccounts.Where(a => a.Group != null && ContactGroupConverter.StringToEnum.ContainsKey(a.Group)).Where(c => FindAccountByIndex(c.Id) == null))
                {
                    this.sourceAccounts.Add(new ServerSourceAccountData(this, newAccount));
                    alwaysDirty = true;
                }
                // ToList takes a snapshot first, because removing from a List while enumerating it
                // throws InvalidOperationException. Each local account whose id is missing from
                // the server list is removed.
                foreach (ServerSourceAccountData accountData in this.sourceAccounts.Where(a => updatedAccounts.All(u => u.Id != a.Id)).ToList())
                {
                    this.sourceAccounts.Remove(accountData);
                    alwaysDirty = true;
                }
            }
        }
        private ServerSourceAccountData FindAccountByIndex(int accountId)
        {
            lock (this.syncLock)
            {
                // Returns the first account with a matching id, or null if there is none.
                return this.sourceAccounts.FirstOrDefault(account => account.Id == accountId);
            }
        }
        public static bool IsVisibleLocallySet(JSONSourceAccount account)
        {
            return account.VisibleLocally;
        }

        private static bool HasFlag(JSONSourceAccount account, int flag)
        {
            // Tests bit number flag of StorageClass. For example, flag 2 gives mask 4, and a
            // StorageClass of 6 gives 6 & 4 = 4, which is greater than 0, so the result is true.
            return ((account.StorageClass & (1 << flag)) > 0);
        }
        public static bool IsSharedGloballySet(JSONSourceAccount account)
        {
            return account.SharedGlobally;
        }
        public static bool IsImagesSharedSet(JSONSourceAccount account)
        {
            return account.ImagesShared;
        }
        public static bool IsSharingDecisionNotMadeSet(JSONSourceAccount account)
        {
            return account.SharingDecisionPending;
        }
        private ContactSyncResult BuildContactsBatch(EnumUpdatedContactsRequest.JSONResult jsonResult)
        {
            // With no updated contacts, success is returned without loading anything.
            if (!jsonResult.UpdatedContacts.Any())
            {
                return new ContactSyncResult()
                {
                    Success = true
                };
            }
            return BuildContactsBatchFromIds(GetUpdatedContactIds(jsonResult));
        }
        private ContactSyncResult BuildContactsBatchFromIds(List<string> contactIds)
        {
            ContactSyncResult result = new ContactSyncResult()
            {
                Success = true
            };
            if (!contactIds.Any())
            {
                return result;
            }
            // Ids go out in chunks of MaxContactsToTransmit. For example, 250 ids with a limit of
            // 100 are sent as 0–99, 100–199 and 200–249. Each LoadContacts call receives the
            // previous result. The first failed chunk is returned at once, and later chunks are
            // not sent.
            for (int i = 0; i < contactIds.Count; i += MaxContactsToTransmit)
            {
                List<string> subList = contactIds.Skip(i).Take(MaxContactsToTransmit).ToList();
                result = LoadContacts(subList, result);
                if (!result.Success)
                {
                    return result;
                }
            }
            return result;
        }
    }
}
