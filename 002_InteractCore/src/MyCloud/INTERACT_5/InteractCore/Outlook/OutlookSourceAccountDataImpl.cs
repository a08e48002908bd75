using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Utility;

namespace Fensatix.Interact.Data.Outlook
{
    /// <summary>
    /// An Outlook contacts folder used as a contact source.  Its contacts are read through the Outlook helper;
    /// the user's choices for the folder (sharing, visibility, the server's id) are kept in the shared preferences.
    /// </summary>
    internal class OutlookSourceAccountDataImpl : OutlookSourceAccountData
    {
        private const string PrefsPrefix = "OutlookSourceAccount|";
        private const string DeviceGuidSetting = "OutlookSourceAccountDeviceGuid";

        // The helper reports the contacts it reads through one event, so folders are read one at a time.
        private static readonly object ReadLock = new object();

        private readonly OutlookHelper helper;
        private readonly OutlookHelper.EntryStorePair folder;
        private readonly object contactsLock = new object();
        private List<PersonalContactData> contacts = new List<PersonalContactData>();
        private List<PersonalContactData> reading;
        private bool shutdown;

        public OutlookSourceAccountDataImpl(OutlookHelper helper, OutlookHelper.EntryStorePair folder)
        {
            this.helper = helper;
            this.folder = folder;
            SourceName = FolderName(folder.Path);
            helper.ContactAdded += OnContactAdded;
            MergePersistantData();
        }

        public event EventHandler ContactsUpdated;

        public event EventHandler<PersonalContactData> ContactAddedDuringSync;

        #region Source account data

        public string SourceName { get; set; }

        public int Id { get; private set; }

        public string MAC { private get; set; }

        public string User { private get; set; }

        public IEnumerable<ReadonlyContactData> Contacts
        {
            get { return PersonalContacts; }
        }

        public IEnumerable<PersonalContactData> PersonalContacts
        {
            get
            {
                lock (contactsLock)
                {
                    return contacts.ToList();
                }
            }
        }

        public ContactGroup Group
        {
            get { return ContactGroup.Personal; }
        }

        public bool SharingDecisionMade { get; private set; }

        public bool SharedGlobally { get; set; }

        public bool VisibleLocally { get; set; }

        public bool ImagesShared { get; private set; }

        /// <summary>
        /// The sharing choices the user makes in the account settings are kept on the folder's server account.
        /// </summary>
        public bool IsSourceAccountOptionProvider
        {
            get { return false; }
        }

        public int PossiblyWrongContactCount
        {
            get { return 0; }
        }

        public bool UseAsContactSource
        {
            get { return VisibleLocally || SharedGlobally; }
        }

        /// <summary>
        /// "device id:user - machine", as <see cref="ContactUtils.GetDeviceIdentifierForAccount"/> reads it.
        /// </summary>
        public string DeviceName
        {
            get { return DeviceGuid() + ":" + Environment.UserName + " - " + Environment.MachineName; }
        }

        public string DeviceNameDescription
        {
            get { return ContactUtils.GetThisDeviceFullName(); }
        }

        public bool IsAContactSourceFromThisDevice
        {
            get { return true; }
        }

        /// <summary>
        /// Folders are kept when they are the default contacts folder or hold at least one contact.
        /// </summary>
        public bool ShouldKeep
        {
            get { return helper.IsDefaultContactsFolder(folder.Path) || helper.DoesFolderHaveAtLeastOneContact(folder); }
        }

        public bool ManagedLocally { get; set; }

        public bool ShowInDirectory { get; set; } = true;

        public bool UseForCallerId { get; set; } = true;

        public bool IsSearchable { get; set; } = true;

        #endregion

        public void UpdateIdFromServer(int id)
        {
            Id = id;
            SetPref("Id", id.ToString());
        }

        /// <summary>
        /// Takes the stored choices for this folder (id, sharing, visibility) and stores the current ones.
        /// </summary>
        public void MergePersistantData()
        {
            int id;
            if (int.TryParse(SharedPrefs.Instance.GetString(PrefKey("Id")), out id))
            {
                Id = id;
            }

            SharingDecisionMade = GetPref("SharingDecisionMade", SharingDecisionMade);
            SharedGlobally = GetPref("SharedGlobally", SharedGlobally);
            VisibleLocally = GetPref("VisibleLocally", true);
            ImagesShared = GetPref("ImagesShared", ImagesShared);
            ManagedLocally = GetPref("ManagedLocally", true);

            SetPref("SharedGlobally", SharedGlobally.ToString());
            SetPref("VisibleLocally", VisibleLocally.ToString());
            SetPref("ManagedLocally", ManagedLocally.ToString());
        }

        /// <summary>
        /// Reads the folder's contacts again from Outlook.
        /// </summary>
        public void Refresh()
        {
            if (shutdown)
            {
                return;
            }

            List<PersonalContactData> read;
            lock (ReadLock)
            {
                reading = new List<PersonalContactData>();
                try
                {
                    helper.GetContacts(folder);
                }
                finally
                {
                    read = reading;
                    reading = null;
                }
            }

            foreach (PersonalContactData contact in read)
            {
                contact.Source = new SimpleSourceAccountData(this);
            }

            lock (contactsLock)
            {
                contacts = read;
            }

            Trace.Instance.TraceVerbose($"Outlook folder '{SourceName}' has {read.Count} contacts");
            ContactsUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stops listening to Outlook.
        /// </summary>
        public void Shutdown()
        {
            shutdown = true;
            helper.ContactAdded -= OnContactAdded;
        }

        private void OnContactAdded(object sender, EventArgs<PersonalContactData> e)
        {
            List<PersonalContactData> current = reading;
            if (current != null)
            {
                current.Add(e.Value);
                return;
            }

            // A contact added in Outlook while no folder is being read.
            if (shutdown || e.Value == null)
            {
                return;
            }

            e.Value.Source = new SimpleSourceAccountData(this);
            lock (contactsLock)
            {
                contacts.Add(e.Value);
            }
            ContactAddedDuringSync?.Invoke(this, e.Value);
        }

        private static string FolderName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "Outlook";
            }

            string[] parts = path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? path : string.Join(" - ", parts);
        }

        private static string DeviceGuid()
        {
            string guid = SharedPrefs.Instance.GetString(DeviceGuidSetting);
            if (string.IsNullOrEmpty(guid))
            {
                guid = Guid.NewGuid().ToString();
                SharedPrefs.Instance.SetSetting(DeviceGuidSetting, guid);
            }
            return guid;
        }

        private string PrefKey(string name)
        {
            return PrefsPrefix + folder.StoreId + "|" + folder.EntryId + "|" + name;
        }

        private bool GetPref(string name, bool defaultValue)
        {
            return SharedPrefs.Instance.GetBool(PrefKey(name), defaultValue);
        }

        private void SetPref(string name, string value)
        {
            SharedPrefs.Instance.SetSetting(PrefKey(name), value);
        }
    }
}
