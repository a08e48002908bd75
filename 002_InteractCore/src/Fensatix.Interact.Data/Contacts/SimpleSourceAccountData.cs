/*
 * Holds one contact source account in memory: its name, id and group, sharing and visibility
 * flags, device naming and its contacts. It is filled either by copying another account's
 * read-only view or from a parameters object. Contacts are then added through the AddContact
 * overloads and dropped with RemoveContact. The read-only Contacts view hands out a copied list,
 * while the writable interface exposes the live list, so edits take effect at once.
 */
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Data.Contacts
{
    public class SimpleSourceAccountData : SourceAccountData, ReadonlySourceAccountData
    {
        private readonly string _sourceName;
        private int _id;
        private bool _sharingDecisionMade;
        private bool _sharedGlobally;
        private bool _visibleLocally;
        private bool _imagesShared;
        private readonly bool _isSourceAccountOptionProvider;
        private readonly int _possiblyWrongContactCount;
        private readonly bool _useAsContactSource;
        private string _deviceName;
        private string _deviceNameDescription = null;
        private readonly bool _isAContactSourceFromThisDevice;
        private readonly ContactGroup _group;

        /// <summary>
        /// Backs both Contacts views; duplicates can occur because neither AddContact overload
        /// checks for an existing SourceGuid.
        /// </summary>
        private readonly List<SimpleContactData> _contacts = new List<SimpleContactData>();

        /// <summary>
        /// Every field keeps its default: SourceName, DeviceName and Group are null, the flags are
        /// false and the list is empty, except the three directory flags, which start true.
        /// </summary>
        public SimpleSourceAccountData()
        {
        }

        /// <summary>
        /// Describes the account the contact came from, but starts with no contacts.
        /// </summary>
        public SimpleSourceAccountData(ReadonlyContactData contact)
            : this(contact.Source)
        {
        }

        /// <summary>
        /// Copies only the scalar settings; the other account's contacts are not copied, and
        /// ShowInDirectory, UseForCallerId, IsSearchable and the Backup_ and Restore_ flags keep
        /// their initial values.
        /// </summary>
        public SimpleSourceAccountData(ReadonlySourceAccountData other)
        {
            _sourceName = other.SourceName;
            Id = other.Id;
            _group = other.Group;

            SharingDecisionMade = other.SharingDecisionMade;
            SharedGlobally = other.SharedGlobally;
            VisibleLocally = other.VisibleLocally;
            ImagesShared = other.ImagesShared;
            DeviceName = other.DeviceName;
            DeviceNameDescription = other.DeviceNameDescription;
            _isSourceAccountOptionProvider = other.IsSourceAccountOptionProvider;
            _possiblyWrongContactCount = other.PossiblyWrongContactCount;
            _useAsContactSource = other.UseAsContactSource;
            _isAContactSourceFromThisDevice = other.IsAContactSourceFromThisDevice;
        }

        /// <summary>
        /// The parameters carry no option-provider, device-source, contact-source or possibly-wrong
        /// count, so these stay false or zero.
        /// </summary>
        public SimpleSourceAccountData(SourceAccountParameters parameters)
        {
            _contacts = new List<SimpleContactData>();
            _sourceName = parameters.SourceName;
            Id = parameters.ServerAccountId;
            _group = parameters.Group;
            
            SharingDecisionMade = parameters.SharingDecisionMade;
            SharedGlobally = parameters.SharedGlobally;
            VisibleLocally = parameters.VisibleLocally;
            ImagesShared = parameters.ImagesShared;
            DeviceName = parameters.DeviceName;
            DeviceNameDescription = parameters.DeviceNameDescription;
            _isSourceAccountOptionProvider = false;
            _isAContactSourceFromThisDevice = false;
        }
        
        #region ReadOnlySourceAccountData members

        public string SourceName
        {
            get { return _sourceName;}
        }

        public int Id
        {
            get { return _id; }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Returns a copy, so a caller can keep enumerating while contacts are added or removed.
        /// </summary>
        public IEnumerable<ReadonlyContactData> Contacts
        {
            get { return _contacts.ToList(); }
        }

        public bool SharingDecisionMade
        {
            get { return _sharingDecisionMade; }
            set
            {
                _sharingDecisionMade = value;
            }
        }

        public bool SharedGlobally
        {
            get { return _sharedGlobally;}
            set
            {
                _sharedGlobally = value;
            }
        }

        public bool VisibleLocally
        {
            get { return _visibleLocally;}
            set
            {
                _visibleLocally = value;
            }
        }

        public bool ImagesShared
        {
            get { return _imagesShared;}
            set
            {
                _imagesShared = value;
            }
        }

        public bool IsSourceAccountOptionProvider
        {
            get { return _isSourceAccountOptionProvider; }
        }

        public int PossiblyWrongContactCount
        {
            get { return _possiblyWrongContactCount;}
        }

        public bool UseAsContactSource
        {
            get { return _useAsContactSource;}
        }

        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; }
        }

        public string DeviceNameDescription
        {
            get { return _deviceNameDescription; }
            set { _deviceNameDescription = value; }
        }

        public bool IsAContactSourceFromThisDevice
        {
            get { return _isAContactSourceFromThisDevice;  }
        }

        public bool ShowInDirectory { get; set; } = true;
        public bool UseForCallerId { get; set; } = true;
        public bool IsSearchable { get; set; } = true;

        public bool Backup_ContactGroup { get; set; }
        public bool Backup_LocalSynch { get; set; }
        public bool Backup_Unsynchables { get; set; }
        public bool Restore_ContactGroup { get; set; }
        public bool Restore_RemoteSynch { get; set; }
        public bool Restore_RemoteDelete { get; set; }

        #endregion

        #region SourceAccountData members

        /// <summary>
        /// Unlike the read-only view, this returns the live list itself.
        /// </summary>
        IEnumerable<ContactData> SourceAccountData.Contacts
        {
            get { return _contacts; }
        }

        public ContactGroup Group { get { return _group; } }
        #endregion

        /// <summary>
        /// The new contact is built with this account as its owner, then appended.
        /// </summary>
        public ContactData AddContact(ContactParameters parameters)
        {
            var contact = new SimpleContactData(this, parameters);
            _contacts.Add(contact);
            return contact;
        }

        /// <summary>
        /// Every change already lands directly in the list, so there is nothing to write back.
        /// </summary>
        public void CommitChanges()
        {
            // do nothing
        }

        /// <summary>
        /// Matches by SourceGuid, not by reference, so every entry with that guid is removed, even
        /// a different object; no match leaves the list unchanged.
        /// </summary>
        public void RemoveContact(ReadonlyContactData contactData)
        {
            int count = _contacts.RemoveAll(c => c.SourceGuid == contactData.SourceGuid);
        }
        /// <summary>
        /// Appends the given object with no check for an existing guid.
        /// </summary>
        public void AddContact(SimpleContactData contact)
        {
            _contacts.Add(contact);
        }
    }
}
