/*
 * Maps contact group enum values to and from their display strings, and holds the editable
 * settings of one contact source account. The two dictionaries are inverses of each other. A
 * settings object is either created empty for a given group or filled from a read-only account
 * record, and is then changed through its properties. Several properties are aliases that share
 * one value.
 */
using System.Collections.Generic;

namespace Fensatix.Interact.Data.Contacts
{
    public static class ContactGroupConverter
    {
        /// <summary>
        /// Lookups use the default case-sensitive string comparer, so keys must match exactly. The
        /// indexer throws KeyNotFoundException for any other text, so TryGetValue suits untrusted
        /// input. ContactGroup.Shared is keyed as "Localized Shared", not "Shared".
        /// </summary>
        public static readonly Dictionary<string, ContactGroup> StringToEnum =

            new Dictionary<string, ContactGroup>() {{"Local",ContactGroup.Local},
                                                    {"Personal",ContactGroup.Personal}, 
                                                    {"Enterprise",ContactGroup.Enterprise},
                                                    {"Localized Shared",ContactGroup.Shared}};

        /// <summary>
        /// This is the exact inverse of StringToEnum. A new ContactGroup member must be added to
        /// both dictionaries, or a round trip between string and enum fails.
        /// </summary>
        public static readonly Dictionary<ContactGroup, string> EnumToString = 
            new Dictionary<ContactGroup, string>() {{ContactGroup.Local,"Local"},
                                                    {ContactGroup.Personal,"Personal"}, 
                                                    {ContactGroup.Enterprise,"Enterprise"},
                                                    {ContactGroup.Shared,"Localized Shared"}};
    }

    public class SourceAccountParameters
    {
        private int _serverAccountId;
        private string _sourceName;
        private bool _sharingDecisionMade;
        private bool _sharedGlobally;
        private bool _visibleLocally;
        private bool _imagesShared;
        private string _deviceName;
        private string _deviceNameDescription;
        private ContactGroup _group;

        /// <summary>
        /// ServerAccountId starts at -1 rather than the int default of 0. Every other field keeps
        /// its default: null strings and false flags.
        /// </summary>
        public SourceAccountParameters(ContactGroup group)
        {
            ServerAccountId = -1;
            Group = group;
        }

        /// <summary>
        /// Copies each value behind a backing field from the read-only account, so later edits here
        /// leave that account unchanged. The auto-properties below, from ContactGroup through
        /// DeleteRemotesNotInLocal, are not copied and start as false or default.
        /// </summary>
        public SourceAccountParameters(ReadonlySourceAccountData account)
        {
            ServerAccountId = account.Id;
            SourceName = account.SourceName;
            Group = account.Group;
            VisibleLocally = account.VisibleLocally;
            SharedGlobally = account.SharedGlobally;
            ImagesShared = account.ImagesShared;
            DeviceName = account.DeviceName;
            DeviceNameDescription = account.DeviceNameDescription;
            SharingDecisionMade = account.SharingDecisionMade;
        }

        public int ServerAccountId
        {
            get { return _serverAccountId; }
            set { _serverAccountId = value; }
        }

        public string SourceName
        {
            get { return _sourceName; }
            set { _sourceName = value; }
        }

        public bool SharingDecisionMade
        {
            get { return _sharingDecisionMade; }
            set { _sharingDecisionMade = value; }
        }

        public bool SharedGlobally
        {
            get { return _sharedGlobally;}
            set { _sharedGlobally = value; }
        }

        public bool VisibleLocally
        {
            get { return _visibleLocally;}
            set { _visibleLocally = value; }
        }

        public bool ImagesShared
        {
            get { return _imagesShared;}
            set { _imagesShared = value; }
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

        public ContactGroup Group
        {
            get { return _group; }
            set { _group = value; }
        }

        /// <summary>
        /// ContactAccountID and Name both read and write SourceName, so setting any one of the
        /// three changes all three.
        /// </summary>
        public string ContactAccountID
        {
            get { return SourceName; }
            set { SourceName = value; }
        }

        public string Name
        {
            get { return SourceName; }
            set { SourceName = value; }
        }

        /// <summary>
        /// This value is stored separately from Group, and neither constructor sets it.
        /// </summary>
        public ContactGroup ContactGroup { get; set; }

        public bool ImportSucceeded { get; set; }
        public bool ReadOnlyData { get; set; }
        public bool IsDeleted { get; set; }

        // How the account is backed up to and restored from the server
        public bool BackupContactGroup { get; set; }
        public bool LocalIsAuthoritative { get; set; }
        public bool KeepUnsynchable { get; set; }
        public bool RestoreContactGroup { get; set; }
        public bool RemoteIsAuthoritative { get; set; }
        public bool DeleteRemotesNotInLocal { get; set; }
    }
}
