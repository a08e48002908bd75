namespace Fensatix.Interact.Data.Contacts
{
    using System;
    using System.Linq;
    using IPCInterface;

    /// <summary>
    ///     Contacts manager class
    /// </summary>
    public partial class ContactsMgr : Fensatix.Interact.Server.UserSource, Fensatix.Interact.Phone.ContactInfoSource, UI.ContactImporterExporter
    {
        /// <summary>
        ///     Synchronizes the sources while holding the state lock
        /// </summary>
        void RefreshContactsLocked(string source = null, bool providerAvalible = false)
        {
            lock (syncLock)
            {
                SynchronizeSources(source, providerAvalible);
            }
        }

        /// <summary>
        ///     Handles a change of one of the contact sources
        /// </summary>
        void OnSourceChanged(object sender, System.EventArgs e)
        {
            if (isPendingRefresh)
            {
                RunOnThread(ReloadContacts);
                return;
            }
            hasPendingChanges = true;
        }

        /// <summary>
        ///     Reimports the accounts, triggers a refresh and then refreshes the legacy contacts
        /// </summary>
        void ReloadContacts()
        {
            lock (syncLock)
            {
                ImportAccounts();

                TriggerRefresh();

                isLoaded = true;

                Fensatix.Interact.Threading.WorkerThreadManager.Instance.UpdateThread(refreshTrigger);
            }

            Fensatix.Interact.Threading.WorkerThreadManager.Instance.UpdateThread(refreshTrigger);

            lock (syncLock)
            {
                RefreshImpl();
                NotifyUsersChanged();
            }
        }

        /// <summary>
        ///     Removes the known accounts with their contacts and imports the accounts again
        /// </summary>
        void ImportAccounts()
        {
            foreach (SourceAccountData account in databaseSource.Accounts)
            {
                RemoveAccountContacts(account);
                RemoveAllContacts(account);
                databaseSource.RemoveAccount(account);
            }

            databaseSource.ImportAccounts("");
            databaseSource.Save();
        }

        void OnContactMgrLoadComplete(object sender, EventArgs e)
        {
            RunOnThread(RefreshImpl);
        }

        void RefreshImpl()
        {
            lock (syncLock)
            {
                ProcessLegacyContacts();
                SyncAccounts();
            }
        }

        /// <summary>
        ///     Loads contacts data from the native OS sources
        /// </summary>
        void ImportContacts()
        {
            //  Now add the database data to the UI/internal structures
            foreach (var contact in this.databaseSource.GetContactDataForDisplay())
            {
                AddContact(contact);
            }
        }

        /// <summary>
        ///     Loads a contact into our internal data structures and UI
        /// </summary>
        /// <param name="cdc"></param>
        void AddContact(ReadonlyContactData cdc)
        {
            //  Skip contacts that should not be displayed
            if (!ShouldShowContact(cdc))
                return;

            //  If the control already exists
            if (UI.ContactAppearenceHelper.CheckControlExists(cdc))
            {
                //  Update it and return
                UpdateContact(cdc);

                return;
            }

            //  Get the group we need to add the control to
            var cg = GetProxyGroup(cdc);

            //  Check to see if we have already added this user
            if (cg.Contacts.Any(tcc => UI.ContactAppearenceHelper.ControlMatchesContactData(tcc, cdc)))
            {
                BindContactControl(cdc);

                return;
            }

            //  Create the base contact control
            var contactCtrl = cg.Creator(cdc);

            //  Check to see if we didn't already create one; can happen if the control failed
            //  to create (when the cdc is missing phone numbers etc.)
            if (contactCtrl == null)
                return;

            //  Add an event handler to invoke the event in a usable thread context
            contactCtrl.ContactControlCreated += InvokeOnContactControlCreated;

            //  Add the user to the group
            cg.Add(contactCtrl);
        }

        /// <summary>
        ///     Checks to see if a contact should be displayed
        /// </summary>
        bool ShouldShowContact(ReadonlyContactData cdc)
        {
            if (cdc.SourceAccount.IsDeleted)
                return false;

            //  If the access level is not SourceAccessLevel.Write, just return; we do not support other levels right now
            if (cdc.AccessLevel != SourceAccessLevel.Write)
                return false;

            int? serverAccountId = serverSource?.Account?.AccountId;
            if (cdc.SourceAccount.AccountId == serverAccountId)
                return false;

            ReadonlyContactDatasource source;
            if (!isSyncRegistered || OutlookSource == null || !HasOutlookAccounts(cdc.SourceAccount))
                source = databaseSource;
            else
                source = OutlookSource;

            if (source.Contacts.Any(c => c.SourceGuid == cdc.SourceGuid))
                return cdc.SourceAccount.IsEnabled;

            return false;
        }

        /// <summary>
        ///     Updates the control of a contact using its stored legacy data
        /// </summary>
        void UpdateContact(ReadonlyContactData cdc)
        {
            var cdcID = cdc.SourceGuid;

            // Locate the legacy data, by lookup from our cache
            var legacyContact = FindLegacyContact(cdcID);
            if (legacyContact == null)
            {
                //  A contact with no legacy data (an Outlook folder's) takes its new data on its tile, as an edit does
                var tile = UI.ContactAppearenceHelper.FindControl(cdc);
                if (tile != null)
                {
                    UI.ContactAppearenceHelper.AssignContactData(tile, cdc, true);
                    return;
                }

                Fensatix.Utility.Trace.Instance.WriteLine("Programmatic error, Unable to lookup old info for => " + cdcID);
                return;
            }

            legacyContact.IsFavorite = cdc.IsFavorite;
            legacyContact.PrimaryNumber = cdc.DefaultNumber?.PhoneNumber;

            if (legacyContact.AccessLevel == SourceAccessLevel.ReadOnly)
            {
                if (userProxies.Contacts.Any(p => p.AttachedContactData == legacyContact))
                {
                    UpdateLegacyContact(cdc);
                    return;
                }

                var userCtrl = CreateUserContactControl(legacyContact);
                userCtrl.FavoriteChanged += CreateContactControlHandler(cdcID);
                userCtrl.ContactControlCreated += InvokeOnContactControlCreated;
                userProxies.Add(userCtrl);
                return;
            }

            if (databaseProxies.Contacts.Any(p => p.MatchesUniqueID(legacyContact.ContactId)))
            {
                UpdateLegacyContact(cdc);
                return;
            }

            if (!legacyContact.ParentDatasourceAccountInformation.IsAvailable)
                return;

            var ctrl = CreateLegacyContactControl(legacyContact);
            ctrl.FavoriteChanged += CreateContactControlHandler(cdcID);
            ctrl.ContactControlCreated += InvokeOnContactControlCreated;
            databaseProxies.Add(ctrl);
        }

        private LegacyContactDatasourceImpl.LegacyContactData FindLegacyContact(string id)
        {
            return legacySource.LegacyContacts.FirstOrDefault(ucd => ucd.ContactId.Equals(id));
        }

        /// <summary>
        ///     Updates an existing contact control
        /// </summary>
        void BindContactControl(ReadonlyContactData cdc, bool invokeUpdate = true)
        {
            //  Check to see if we can display this contact
            if (!ShouldShowContact(cdc))
            {
                RemoveContactControl(cdc);
                return;
            }

            var ctrl = GetProxyGroup(cdc).Contacts.FirstOrDefault(tcc => tcc.MatchesUniqueID(cdc.SourceGuid));

            //  If the control doesn't yet exist
            if (ctrl == null)
            {
                Fensatix.Utility.Trace.Instance.WriteLine("Programmatic error, contact not found when searching for existing control, forcing reload");

                AddContact(cdc);

                return;
            }

            UI.ContactAppearenceHelper.AssignContactData(ctrl, cdc, invokeUpdate);
        }

        /// <summary>
        ///     Updates the control of a contact that has legacy data
        /// </summary>
        void UpdateLegacyContact(ReadonlyContactData cdc)
        {
            var legacyContact = legacySource.LegacyContacts.FirstOrDefault(ucd => ucd.ContactId.Equals(cdc.SourceGuid));
            if (legacyContact == null)
            {
                Fensatix.Utility.Trace.Instance.WriteLine("Programmatic error, contact not found when searching for existing control, forcing reload");
                UpdateContact(cdc);
                return;
            }

            if (legacyContact.AccessLevel == SourceAccessLevel.ReadOnly)
            {
                UpdateUserContact(legacyContact);
                return;
            }

            BindContactControl(legacyContact);
        }

        /// <summary>
        ///     Updates the user control of a legacy contact
        /// </summary>
        void UpdateUserContact(LegacyContactDatasourceImpl.LegacyContactData legacyContact)
        {
            var userCtrl = userProxies.Contacts.FirstOrDefault(p => p.MatchesUniqueID(legacyContact.ContactId)) as UI.UserContactControlProxy;
            if (userCtrl == null)
            {
                Fensatix.Utility.Trace.Instance.WriteLine("Programmatic error, contact not found when searching for existing control, forcing reload");
                UpdateContact(legacyContact);
                return;
            }

            legacyContact.IsFavorite = userCtrl.IsFavorite;
            legacyContact.PrimaryNumber = userCtrl.DefaultNumber?.PhoneNumber;

            UI.ContactAppearenceHelper.AssignContactData(userCtrl, legacyContact, true);
        }

        /// <summary>
        ///     Create a contact control matching the given format
        /// </summary>
        UI.Framework.Contacts.PersonalContactControlProxy CreatePersonalContactControl(ReadonlyContactData cdc)
        {
            var cc = new UI.Framework.Contacts.PersonalContactControlProxy(ProxyContext, cdc);
            cc.FavoriteChanged += CreateContactControlHandler(cdc.SourceGuid);
            cc.PrimaryNumberChanged += CreatePrimaryNumberChangeHandler(cdc.SourceGuid);
            return cc;
        }

        /// <summary>
        ///     Raises the contacts changed event
        /// </summary>
        void RaiseContactsChanged2()
        {
            if (ContactsChangedRaised)
                return;

            this.ContactsChanged?.Invoke(this, EventArgs.Empty);
            ContactsChangedRaised = true;
        }

        /// <summary>
        ///     Raises the contacts refreshed event and signals that the contacts are loaded
        /// </summary>
        void RaiseContactsRefreshed()
        {
            if (ContactsRefreshedRaised)
                return;

            this.ContactsRefreshed?.Invoke(this, EventArgs.Empty);
            ContactsRefreshedRaised = true;
            contactsLoaded.Set();
        }

        /// <summary>
        ///     Raises the contacts synced event
        /// </summary>
        void RaiseContactsSynced()
        {
            if (ContactsSyncedRaised)
                return;

            this.ContactsSynced?.Invoke(this, EventArgs.Empty);
            ContactsSyncedRaised = true;
        }

        /// <summary>
        ///     Creates the control for a legacy contact
        /// </summary>
        UI.Framework.Contacts.ContactControlProxy CreateLegacyContactControl(LegacyContactDatasourceImpl.LegacyContactData cdc)
        {
            UI.Framework.Contacts.ContactControlProxy ctrl;

            if (cdc.ParentDatasourceAccountInformation.ContactType != UI.ContactAppearenceHelper.ContactTypeHelper.LightWeightOutlook)
            {
                ctrl = new UI.Framework.Contacts.PersonalContactControlProxy(ProxyContext, cdc);
            }
            else
            {
                ctrl = new UI.LightWeightContactControlProxy(ProxyContext, cdc);
            }

            ctrl.FavoriteChanged += contactControlHandler;
            return ctrl;
        }
    }
}
