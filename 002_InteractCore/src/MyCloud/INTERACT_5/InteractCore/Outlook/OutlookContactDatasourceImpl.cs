/*
 * Collects Outlook contact folders into per-account source objects, keeps that list behind one
 * lock, and passes their events on to subscribers of this singleton. Initialize builds the list
 * once. Refresh reads the folders again, adds names it has not seen, drops names that are gone,
 * refreshes every account and discards the fresh copies of names it already held. Helper activity
 * is counted so the outer ActivityStarted and ActivityEnded fire only when the count changes
 * between zero and one. Shutdown releases the accounts on a background task, waiting up to ten
 * seconds, and then disposes the helper.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Linq;

using Fensatix.Utility;

using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;
using Fensatix.Interact.Utility;

using NLog;

namespace Fensatix.Interact.Data.Outlook
{
    public sealed class OutlookContactDatasourceImpl : OutlookContactDatasource, ReadonlyContactDatasourceSupportsAccountDeletion, ReadonlyContactDatasource
    {
        #region Private Member Variables
        /// <summary>
        /// Set before the work starts so a second call returns at once, and cleared again on
        /// connection failure so a later call can retry; Ready reports this flag, so it is already
        /// true while accounts are still loading.
        /// </summary>
        private bool m_Initialized = false;
        private readonly OutlookHelper m_OutlookHelper;
        private string m_MAC = null;
        private string m_User = null;
        private event EventHandler m_EvtContactsUpdated;
        private EventHandler<PersonalContactData> m_EvtContactAddedDuringSync;

        /// <summary>
        /// Guarded by m_SyncRoot; Initialize swaps the whole list and Refresh edits it in place,
        /// and every public reader returns a copy taken under the lock.
        /// </summary>
        private List<OutlookSourceAccountDataImpl> m_Accounts = new List<OutlookSourceAccountDataImpl>();
        /// <summary>
        /// Changed only through Interlocked, because helper activity events can arrive on different
        /// threads.
        /// </summary>
        private int m_ActivityCounter = 0;

        private event EventHandler m_EvtActivityStarted;
        private event EventHandler m_EvtActivityEnded;

        private readonly object m_SyncRoot = new object ();

        private bool m_Refreshing = false;
        #endregion

        #region Private Constructor

        private OutlookContactDatasourceImpl ()
        {
            Trace _trace = Trace.Instance;

            _trace.TraceStart ();

            m_OutlookHelper = new OutlookHelper ();
            m_OutlookHelper.ActivityStarted += m_OutlookHelper_ActivityStarted;
            m_OutlookHelper.ActivityEnded += m_OutlookHelper_ActivityEnded;
            m_OutlookHelper.OutlookAppRestarted += m_OutlookHelper_OutlookAppRestarted;

            _trace.TraceStop ();

            // The index is handed this instance, so it is created only after the helper exists.
            Index = new PersonalContactIndex (this);
        }

        void m_OutlookHelper_OutlookAppRestarted (object sender, EventArgs e)
        {
            // Runs whenever the helper reports an Outlook restart, so the account list is rebuilt
            // against the new Outlook process.
            try
            {
                Refresh ();
            }
            catch (OutlookAccess.OutlookConnectionFailureException)
            {
                // if, after an outlook restart, we can't contact Outlook, then we just keep on trying, as it means that Outlook is probably in the middle of restarting
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Created eagerly when the type is first used; ClearInstance swaps in a fresh,
        /// uninitialized object, and code still holding the old reference keeps using the old one.
        /// </summary>
        public static OutlookContactDatasourceImpl Instance { get; private set; } = new OutlookContactDatasourceImpl ();

        public static void ClearInstance ()
        {
            OutlookContactDatasourceImpl.Instance = new OutlookContactDatasourceImpl ();
        }

        /// <summary>
        /// Only settable from outside; DeduplicateAccountName copies it onto each account, so it
        /// must be set before Initialize or Refresh for accounts to receive it.
        /// </summary>
        public string MAC
        {
            private get
            {
                return m_MAC;
            }

            set
            {
                m_MAC = value;
            }
        }

        public string User
        {
            private get
            {
                return m_User;
            }

            set
            {
                m_User = value;
            }
        }

        /// <summary>
        /// Note - calling this will block until Outlook is 'ready' - if something goes wrong with Outlook, this call may take a long time!
        /// It is recommended to call this ONCE at launch and then store the results in your app elsewhere.
        /// </summary>
        /// <exception cref="OutlookAccess.OutlookConnectionFailureException">If Outlook is not available for whatever reason.</exception>
        public void Initialize ()
        {
            if (m_Initialized)
            {
                return;
            }

            m_Initialized = true;

            try
            {
                // The old accounts are shut down and the list replaced in one locked step, so
                // readers see either the old list or the complete new one.
                lock (m_SyncRoot)
                {
                    //Create a new list while locked, in cse something tries to access us while Initialize (is) running.
                    m_Accounts.ForEach (_acc => _acc.Shutdown ());
                    m_Accounts = GetAccounts ();
                }
            }
            catch (OutlookAccess.OutlookConnectionFailureException)
            {
                // Lets a later Initialize call try again instead of returning early as if it had
                // succeeded.
                m_Initialized = false;
                throw;
            }
        }

        public IEnumerable<PersonalContactData> PersonalContacts
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // The accounts' contacts are flattened while the lock is held, and ToList
                    // gives the caller a snapshot that later Refresh calls cannot change under it.
                    return m_Accounts.SelectMany (_acc => _acc.PersonalContacts).ToList ();
                }
            }
        }

        /// <summary>
        /// Note that this will result in a slight startup delay while the contacts database is (re)loaded.
        /// </summary>
        public void Refresh ()
        {
            m_Refreshing = true;

            try
            {
                // Runs outside the lock because reading Outlook folders can block for a long time
                // and would otherwise stall every reader.
                List<OutlookSourceAccountDataImpl> _validAccounts = GetAccounts ();   //this one will throw if Outlook can't be accessed for some reason

                List<OutlookSourceAccountDataImpl> _newAccounts = new List<OutlookSourceAccountDataImpl> ();

                foreach (OutlookSourceAccountDataImpl _acc in _validAccounts)
                {
                    //Add or update the contacts
                    lock (m_SyncRoot)
                    {
                        // Matching is by SourceName, so an account that already exists keeps its
                        // object and state; the freshly built duplicate is set aside and shut down
                        // at the end.
                        if (m_Accounts.Any (_x => _x.SourceName == _acc.SourceName))
                        {
                            _newAccounts.Add (_acc);
                        }
                        else
                        {
                            m_Accounts.Add (_acc);
                        }
                    }
                }

                lock (m_SyncRoot)
                {
                    //Remove the ones that no longer exist
                    foreach (OutlookSourceAccountDataImpl _acc in m_Accounts.ToList ())
                    {
                        // Any held account whose name did not come back from Outlook this time is
                        // shut down and dropped.
                        if (_validAccounts.Any (_x => _x.SourceName == _acc.SourceName) == false)
                        {
                            _acc.Shutdown ();

                            m_Accounts.Remove (_acc);
                        }
                    }

                    // Covers every account now in the list, including the ones just added.
                    m_Accounts.ForEach (_acc => _acc.Refresh ());
                }

                _newAccounts.ForEach (_acc => _acc.Shutdown ());
            }
            finally
            {
                // Runs even when GetAccounts throws, so subscribers get ContactsUpdated after
                // every Refresh attempt, successful or not, with this object as sender.
                m_Refreshing = false;

                if (m_EvtContactsUpdated != null)
                {
                    m_EvtContactsUpdated (this, EventArgs.Empty);
                }
            }
        }

        private List<OutlookSourceAccountDataImpl> GetAccounts ()
        {
            List<OutlookSourceAccountDataImpl> _validAccounts;

            IEnumerable<OutlookHelper.EntryStorePair> _stores = m_OutlookHelper.GetContactFolders ();

            // One source account is built per contact folder and store pair returned by the
            // helper.
            _validAccounts = _stores.Select (_ =>
            {
                return new OutlookSourceAccountDataImpl (m_OutlookHelper, _);
            }).ToList ();

            // Names are made unique before the ShouldKeep filter, so accounts dropped by the
            // filter still take part in the numbering.
            _validAccounts.ForEach (_acc => DeduplicateAccountName (_acc, _validAccounts));

            return _validAccounts.Where (_acc => _acc.ShouldKeep).ToList ();
        }

        private void DeduplicateAccountName (OutlookSourceAccountDataImpl account, List<OutlookSourceAccountDataImpl> accounts)
        {
            account.MAC = MAC;
            account.User = User;

            // Compares against the current names, which may already have been changed by earlier
            // calls for the same list.
            List<OutlookSourceAccountDataImpl> accountsWithSameName = accounts.Where (_acc => _acc.SourceName == account.SourceName).ToList ();

            if (accountsWithSameName.Count > 1)
            {
                int _index = accountsWithSameName.IndexOf (account);
                // The first account with a name keeps it unchanged; with two folders named
                // "Contacts", the second has index 1 and becomes "Contacts (2)".
                if (_index > 0)
                {
                    account.SourceName = string.Format ("{0} ({1})", account.SourceName, _index + 1);
                }
            }

            // Every built account is subscribed here, so its updates reach this object's
            // subscribers through the forwarding handlers below.
            account.ContactsUpdated += c_EvtContactsUpdated;
            account.ContactAddedDuringSync += c_EvtContactAddedDuringSync;
        }

        void m_OutlookHelper_ActivityStarted (object sender, EventArgs e)
        {
            // Only the change from zero to one raises ActivityStarted; overlapping activities move
            // the count 1, 2, 1, 0, so ActivityStarted and ActivityEnded are each raised once.
            if (Interlocked.Increment (ref m_ActivityCounter) == 1)
            {
                if (m_EvtActivityStarted != null)
                {
                    m_EvtActivityStarted (this, EventArgs.Empty);
                }
            }
        }

        void m_OutlookHelper_ActivityEnded (object sender, EventArgs e)
        {
            if (Interlocked.Decrement (ref m_ActivityCounter) == 0)
            {
                if (m_EvtActivityEnded != null)
                {
                    m_EvtActivityEnded (this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Passes the account through as sender, whereas Refresh raises the same event with this
        /// object as sender.
        /// </summary>
        void c_EvtContactsUpdated (object sender, EventArgs e)
        {
            if (m_EvtContactsUpdated != null)
            {
                m_EvtContactsUpdated (sender, e);
            }
        }

        void c_EvtContactAddedDuringSync (object sender, PersonalContactData e)
        {
            if (m_EvtContactAddedDuringSync != null)
            {
                m_EvtContactAddedDuringSync (sender, e);
            }
        }

        public event EventHandler ContactsUpdated
        {
            add
            {
                m_EvtContactsUpdated += value;
            }
            remove
            {
                m_EvtContactsUpdated -= value;
            }
        }

        public event EventHandler<PersonalContactData> ContactAddedDuringSync
        {
            add
            {
                m_EvtContactAddedDuringSync += value;
            }
            remove
            {
                m_EvtContactAddedDuringSync -= value;
            }
        }

        public event EventHandler ActivityStarted
        {
            add
            {
                m_EvtActivityStarted += value;
            }
            remove
            {
                m_EvtActivityStarted -= value;
            }
        }

        public event EventHandler ActivityEnded
        {
            add
            {
                m_EvtActivityEnded += value;
            }
            remove
            {
                m_EvtActivityEnded -= value;
            }
        }

        /// <summary>
        /// Handlers are attached straight to the helper's event, so the sender they see is the
        /// helper, not this object.
        /// </summary>
        public event EventHandler OutlookAccessErrorStatusChanged
        {
            add
            {
                m_OutlookHelper.OutlookAccessErrorStatusChanged += value;
            }
            remove
            {
                m_OutlookHelper.OutlookAccessErrorStatusChanged -= value;
            }
        }

        /// <summary>
        /// Calling this directly is not recommended - instead, use MergeService.MergeDatasource(). It is only exposed
        /// for the sake of testing.
        /// </summary>
        public void MergePersistantData ()
        {
            lock (m_SyncRoot)
            {
                // Each account merges its own stored data in turn while the list is locked.
                m_Accounts.ForEach (_acc => _acc.MergePersistantData ());
            }
        }

        public IEnumerable<ReadonlyContactData> Contacts
        {
            get { return PersonalContacts; }
        }

        public IEnumerable<OutlookSourceAccountData> OutlookSourceAccounts
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_Accounts.ToList ();
                }
            }
        }

        public IEnumerable<ReadonlySourceAccountData> SourceAccounts
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_Accounts.ToList ();
                }
            }
        }

        public void DeleteSourceAccount (ReadonlySourceAccountData source)
        {
            lock (m_SyncRoot)
            {
                // Lookup is by SourceName; a source that is not held here makes the call a no-op.
                OutlookSourceAccountDataImpl _acc = m_Accounts.FirstOrDefault (_s => _s.SourceName == source.SourceName);
                
                if (_acc == null)
                {
                    return;
                }

                // Handlers are removed before Shutdown so the account can no longer raise events
                // through this object after it leaves the list.
                _acc.ContactsUpdated -= c_EvtContactsUpdated;
                _acc.ContactAddedDuringSync -= c_EvtContactAddedDuringSync;

                _acc.Shutdown ();

                m_Accounts.Remove (_acc);
            }
        }

        public bool OutlookAccessError
        {
            get
            {
                // Reports false when no helper is present instead of throwing.
                return m_OutlookHelper?.AccessError ?? false;
            }
        }

        public bool Ready
        {
            get { return m_Initialized; }
        }

        public PersonalContactIndex Index { get; }

        /// <summary>
        /// Write-only; the value is passed straight to the helper and not kept here.
        /// </summary>
        public ContactsConfigElement ContactsConfigElement
        {
            set
            {
                m_OutlookHelper.ContactsConfigElement = value;
            }
        }

        #endregion

        #region Shutdown
        public void Shutdown ()
        {
            // Accounts are released before the helper is disposed, because they were built on top
            // of it.
            ShutdownOutlook ();

            Trace.Instance.TraceVerbose ("Shutting down outlook helper");

            m_OutlookHelper?.Dispose ();

            Trace.Instance.TraceVerbose ("outlook helper has shut down");
        }

        /// <summary>
        /// Releases all outlook objects held open by us.  If you want us to stop accessing your com plus outlook addin
        /// so that you can uninstall it, then call this!
        /// </summary>
        private void ShutdownOutlook ()
        {
            // Runs on a separate task so a shutdown that hangs inside Outlook cannot block the
            // caller for longer than the wait below.
            TaskWrapper _task = new TaskWrapper (() =>
            {
                lock (m_SyncRoot)
                {
                    m_Accounts.ForEach (_account => _account.Shutdown ());
                }
            }, "Outlook helper shutdown");

            _task.Start ();

            // The wait is 10000 milliseconds; on timeout the task is neither disposed nor stopped,
            // and Shutdown goes on to dispose the helper anyway.
            if (_task.Wait (10000))
            {
                _task.Dispose ();
            }
            else
            {
                Trace.Instance.TraceWarning ("Timed out waiting for an outlook helper thread to shut down");
            }
        }
        #endregion
    }
}
