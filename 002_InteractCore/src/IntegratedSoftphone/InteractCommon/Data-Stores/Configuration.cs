/*
 * Keeps the application's settings in one shared instance and persists them as an XML file in the
 * application data folder. Load(fileName) records the file name and hands off to
 * LoadConfigFileWithRecovery. LoadConfigFileToConfigObjects parses the file: it reads the root
 * attributes, then passes each known child element to a section loader that fills the
 * dictionaries, layout, developer, shared-preference and claim fields. Each Save* method changes
 * fields under m_WriteLock and then calls SaveConfigFile, which rebuilds the whole document from
 * memory. SaveConfigFile writes a temporary file, re-reads it, and rotates it into place with the
 * old file kept as the backup. Login data is encrypted with a symmetric algorithm built from the
 * shared initialization vector and pass phrase. m_ReadLock serializes loads, saves and event
 * distribution.
 */
#region Using Directives
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography;
using System.Xml.Serialization;

using App;
using Fensatix.Interact.Server;
using Fensatix.Utility;

using Fensatix.Interact.Utility;
#endregion

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Configuration maintains all configuration information for the Interact application
    /// This information is read in from an XML file during load.
    /// </summary>
    public partial class Configuration
    {
        /// <summary>
        /// The one shared instance every caller uses, so they all see the same dictionaries, locks
        /// and file name. The constructor is protected, so only this class or a subclass that
        /// overrides the virtual file members can create another one.
        /// </summary>
        public static readonly Configuration Instance = new Configuration();

        /// <summary>
        /// Built once per process. The root override makes a ToolPreference array serialize under a
        /// Tools element, the same element name LoadWindowLayoutData selects and SaveWindowLayout
        /// nests inside WindowLayout.
        /// </summary>
        private static readonly XmlSerializer m_ToolPrefSerializer = new XmlSerializer(typeof(ToolPreference[]), new XmlRootAttribute(c_sToolsNode));
        private static readonly XmlSerializer m_PersonalContactSerializer = new XmlSerializer(typeof(PersonalContacts));
        private static readonly XmlSerializer m_WindowLayoutSerializer = new XmlSerializer(typeof(WindowLayoutData));
        private static readonly XmlSerializer m_DevDataSerializer = new XmlSerializer(typeof(DevData));
        private static readonly XmlSerializer m_SharedPrefsDataSerializer = new XmlSerializer(typeof(SharedPrefsData));

        /// <summary>
        /// Raised by Distribute_p before LicenseUpdate, always with a null second argument.
        /// </summary>
        public event NodeUpdateHandler DisplayNodeUpdate;

        public event NodeUpdateHandler LicenseUpdate;

        #region Public Properties

        /// <summary>
        /// These DefaultValue attributes are metadata only. The value at startup comes from each
        /// backing field's initializer, and after a load it comes from the file's attributes.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool Initialized
        {
            get { return m_bInitialized; }
            set { m_bInitialized = value; }
        }

        [System.ComponentModel.DefaultValue("")]
        public string AnalyticsClientId
        {
            get { return m_sAnalyticsClientId; }
            set { m_sAnalyticsClientId = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool CustomerExperienceImprovementNotificationDone
        {
            get { return m_bCustomerExperienceImprovementNotificationDone; }
            set { m_bCustomerExperienceImprovementNotificationDone = value; }
        }

        /// <summary>
        /// The field starts true. A file without a DontAsk attribute loads it as false, because
        /// GetBoolFromAttribute turns a missing attribute into false.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool LastUsersDontAsk
        {
            get { return m_bLastUsersDontAsk; }
            set { m_bLastUsersDontAsk = value; }
        }

        /// <summary>
        /// A missing CurrentHandset attribute loads as null, and a null value is left out on save.
        /// An empty string is still written as an empty attribute.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string Handset
        {
            get { return m_sHandset; }
            set { m_sHandset = value; }
        }

        [System.ComponentModel.DefaultValue("")]
        public string SoftphoneHandset
        {
            get { return m_sSoftphoneHandset; }
            set { m_sSoftphoneHandset = value; }
        }

        /// <summary>
        /// Holds the flattened claim list built by CreateAndSaveSoftphoneClaims, for example
        /// "H1|K-3|7|p". It is stored as the SoftphoneClaims_v2 root attribute and fed to
        /// ParseSoftphoneClaims after a load.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        private string SoftphoneClaims
        {
            get { return m_SoftphoneClaims; }
            set { m_SoftphoneClaims = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool EnableExtremelyVerboseLogging
        {
            get { return m_EnableExtremelyVerboseLogging; }
            set { m_EnableExtremelyVerboseLogging = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool EnableBlatantErrors
        {
            get { return m_EnableBlatantErrors; }
            set { m_EnableBlatantErrors = value; }
        }

        /// <summary>
        /// Filled from the Messages element inside the decrypted data, and written back through the
        /// same encrypted wrapper as the last login.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string MessageCenterPin
        {
            get { return m_sMessageCenterPin; }
            set { m_sMessageCenterPin = value; }
        }

        /// <summary>
        /// Returns null until LoadDevData or the mDevData setter has supplied an object, because
        /// m_sDevData starts as null.
        /// </summary>
        public String getSoftphoneDir()
        {
            if (null == mDevData) return null;
            return mDevData.SoftphoneDir;
        }

        /// <summary>
        /// Null until Load(fileName) sets it. Load() refuses to read while it is null, and every
        /// path property below is built from it.
        /// </summary>
        public String ConfigFileName
        {
            get { return m_sConfigFileName; }
            set { m_sConfigFileName = value; }
        }

        /// <summary>
        /// Full configuration file path
        /// </summary>
        public virtual string ConfigFileFullPath
        {
            // The main file sits directly under the application data path. Backup and temporary
            // names swap only the extension, so "x.xml" becomes "x.bck" and "x._tmp" in the same
            // folder.
            get { return Path.Combine(ApplicationHelper.ApplicationDataPath, ConfigFileName); }
        }

        /// <summary>
        /// Same file name, but placed under the local application data path instead of the roaming
        /// one.
        /// </summary>
        public virtual string OldConfigFileFullPath
        {
            get { return Path.Combine(ApplicationHelper.LocalApplicationDataPath, ConfigFileName); }
        }

        /// <summary>
        /// A key that is the MAC address and the value is the UserLoginDataNode.
        /// </summary>
        public Dictionary<string, List<UserLoginDataNode>> ServerDictionary
        {
            get { return m_ServerDictionary; }
            set { m_ServerDictionary = value; }
        }

        /// <summary>
        /// A key that is the MAC address and the value is the System User data.
        /// </summary>
        private Dictionary<string, Dictionary<string, SystemUserData>> SystemUserDictionary
        {
            get { return m_SystemUserDictionary; }
            set { m_SystemUserDictionary = value; }
        }

        /// <summary>
        /// The last login that was inputted
        /// </summary>
        public ServerLoginInfo LastLogin
        {
            get { return m_LastLogin; }
        }

        /// <summary>
        /// Overall position of the window
        /// </summary>
        public WindowLayoutData WindowLayout
        {
            // Serialized as its own WindowLayout element. Display text and tool preferences are
            // nested inside that element on save and read back from it on load.
            get { return m_sWindowLayout; }
            set { m_sWindowLayout = value; }
        }

        /// <summary>
        /// Miscellaneous developer-configurable settings
        /// </summary>
        public DevData mDevData
        {
            get { return m_sDevData; }
            set { m_sDevData = value; }
        }

        /// <summary>
        /// Miscellaneous shared prefs settings
        /// </summary>
        public SharedPrefsData mSharedPrefsData
        {
            get { return m_sSharedPrefsData; }
            set { m_sSharedPrefsData = value; }
        }

        /// <summary>
        /// Display Mode of the tabbed display (TopLevel layout)
        /// </summary>
        public string DisplayLayout
        {
            get { return m_sDisplayLayout; }
            set { m_sDisplayLayout = value; }
        }

        /// <summary>
        /// A list of visible internal tabs & their visibility state.
        /// </summary>
        public ToolPreference[] ToolPrefs
        {
            get { return m_ToolPrefs; }
            set { m_ToolPrefs = value; }
        }

        public string Compatibility
        {
            get { return m_Compatibility; }
            set { m_Compatibility = value; }
        }

        /// <summary>
        /// We want a reference to the same Trace instance that an application has.
        /// </summary>
        private Trace Trace
        {
            get { return m_Trace; }
            set { m_Trace = value; }
        }

        /// <summary>
        /// Should we be verbose in INFO logs
        /// </summary>
        public bool VerboseTrace
        {
            get { return m_bVerboseTrace; }
            set { m_bVerboseTrace = value; }
        }

        #endregion


        #region Private Constants
        /// <summary>
        /// The extension to give a backup file
        /// </summary>
        private const string BACKUP_FILE_EXTENSION = ".bck";

        /// <summary>
        /// The extension to give a temporary file
        /// </summary>
        private const string TEMPORARY_FILE_EXTENSION = "._tmp";

        /// <summary>
        /// All of our servers files will be in this directory in the application data path.
        /// </summary>
        const string c_sConfigDir = "CATS";

        /// <summary>
        /// Name of the element holding the last login inside the encrypted wrapper. Per-user logins
        /// use c_sNodeLogin instead, and ExtractLoginInfo accepts both names.
        /// </summary>
        private const string c_sLastLogin = "LastLogin";

        /// <summary>
        /// The name of the WindowLayout xml node
        /// </summary>
        public const string WindowLayoutNodeName = "WindowLayout";

        /// <summary>
        /// The name of the DevData xml node
        /// </summary>
        public const string DevNodeName = "Dev";
        private const string c_sSoftphoneDirNode = "SoftphoneDir";

        /// <summary>
        /// The name of the SharedPrefs xml node
        /// </summary>
        public const string SharedPrefsNodeName = "SharedPrefs";
        private const string c_sSharedPrefsDataNode = "SharedPrefsData";

        /// <summary>
        /// The name of the visible internal tools xml node.
        /// </summary>
        private const string c_sToolsNode = "Tools";

        /// <summary>
        /// The name of the visible internal tool xml node.
        /// </summary>
        public const string ToolNodeName = "Tool";

        private const string c_sDisplayNode = "Display";

        private const string c_sCompatibilityNode = "Compatibility";

        private const string c_sUserData = "UserData";

        private const string c_sUserNode = "User";

        private const string c_sPersonalContacts = "PersonalContacts";

        private const string c_sServersNode = "Servers";

        private const string c_sServerNode = "Server";

        private const string c_sSystemUsersNode = "SystemUsers";

        private const string c_sSystemUserNode = "User";

        private const string c_sSystemExtensionsNode = "SystemExtensions";

        private const string c_sSystemExtensionNode = "SystemExtension";

        private const string c_sSpeedDialsNode = "SpeedDials";

        private const string c_sSpeedDialNode = "SpeedDial";

        private const string c_sNodeLogin = "Login";

        private const string c_sNodeLicenses = "Licenses";

        /// <summary>
        /// Internal rather than private, so other classes in the assembly can use the same element
        /// name.
        /// </summary>
        internal const string LicenseNodeName = "License";

        private const string c_sNodeEncryptedData = "EncryptedData";

        private const string c_sNodeEncryptedNode = "EncryptedNode";
        private const string c_sNodeMessages = "Messages";
        private const string c_sAttrib_MessagesPin = "MessagesPin";

        private const string c_sAttrib_Initialized = "Initialized";
        private const string c_sAttrib_DontAsk = "DontAsk";
        private const string c_sAttrib_ColorTheme = "ColorTheme";
        /// <summary>
        /// Which handset was last 'logged in' with Dedicated softphone-ip.
        /// </summary>
        private const string c_sAttrib_CurrentHandset = "CurrentHandset";

        /// <summary>
        /// Which handset was last 'logged in' with this workstation as the Softphone mac.
        /// </summary>
        private const string c_sAttrib_CurrentSoftphoneHandset = "CurrentSoftphoneHandset";

        /// <summary>
        /// For the current handset, what softphone claims are applied.
        /// </summary>
        private const string c_sAttrib_SoftphoneClaims_v2 = "SoftphoneClaims_v2";

        /// <summary>
        /// The id used to identify tracker events.
        /// </summary>
        private const string c_sAttrib_AnalyticsClientId = "AnalyticsClientId";

        /// <summary>
        /// An event will be triggered when running the app the first time, for users currently using the notifications - so as not to keep popping up the notification.
        /// </summary>
        private const string c_sAttrib_CustomerExperienceImprovementNotificationDone = "CustomerExperienceImprovementNotificationDone";

        private const string c_sAttrib_EnableExtremelyVerboseLogging = "EnableExtremelyVerboseLogging";
        private const string c_sAttrib_EnableBlatantErrors = "EnableBlatantErrors";

        private const string c_sAttrib_Version = "Version";
        /// <summary>
        /// Written on every save. On load, the root Version must equal this value or match an entry
        /// in m_WatchedFiles, or the whole file is rejected.
        /// </summary>
        private const string c_sVersion = "1.0";

        private const string c_sAttrib_UserName = "UserName";
        private const string c_sAttrib_PassWord = "Password";
        private const string c_sAttrib_Host = "Host";
        private const string c_sAttrib_UseSoftphone = "UseSoftphone";
        private const string c_sAttrib_Name = "Name";
        private const string c_sAttrib_Extension = "Extension";
        private const string c_sAttrib_Favorite = "Favorite";
        private const string c_sAttrib_IPV4Address = "IPV4Address";
        private const string c_sAttrib_IPV6Address = "IPV6Address";
        private const string c_sAttrib_MAC = "MAC";
        private const string c_sAttrib_GUID = "GUID";
        private const string c_sAttrib_Appearance = "Appearance";
        private const string c_sAttrib_MaxServerVersion = "MaxServerVersion";
        private const string c_sAttrib_Visibility = "Visibility";
        #endregion

        #region Private Fields
        /// <summary>
        /// True if the configuration file has been loaded
        /// </summary>
        private bool m_bInitialized = false;

        /// <summary>
        /// Holds the id used to identify tracker events.
        /// </summary>
        private string m_sAnalyticsClientId = string.Empty;

        /// <summary>
        /// Keeps track of whether the user has been shown the customer experience improvement notification.
        /// </summary>
        private bool m_bCustomerExperienceImprovementNotificationDone = false;

        /// <summary>
        /// True if the last login session did not ask :(
        /// </summary>
        private bool m_bLastUsersDontAsk = true;

        /// <summary>
        /// Who we last logged in with.
        /// </summary>
        private string m_sHandset = string.Empty;

        /// <summary>
        /// Loaded from and saved to CurrentSoftphoneHandset with the same null rule as the handset.
        /// </summary>
        private string m_sSoftphoneHandset = string.Empty;

        private string m_SoftphoneClaims = string.Empty;

        /// <summary>
        /// Should logs be more verbose than normal?
        /// </summary>
        private bool m_EnableExtremelyVerboseLogging = false;
        private bool m_EnableBlatantErrors = false;

        /// <summary>
        /// MessageCenter Login Pin
        /// </summary>
        private string m_sMessageCenterPin = string.Empty;

        /// <summary>
        /// Name of the configuration file
        /// </summary>
        private string m_sConfigFileName;

        /// <summary>
        /// A key that is the MAC address and the value is the UserLoginDataNode.
        /// </summary>
        private Dictionary<string, List<UserLoginDataNode>> m_ServerDictionary;

        /// <summary>
        /// A key that is the MAC address and the value is the System User data.
        /// </summary>
        private Dictionary<string, Dictionary<string, SystemUserData>> m_SystemUserDictionary;

        /// <summary>
        /// The last login that was input
        /// </summary>
        private readonly ServerLoginInfo m_LastLogin = ServerLoginInfo.Create();

        /// <summary>
        /// Left, Top, Width, Height of the Window
        /// </summary>
        private WindowLayoutData m_sWindowLayout = null;

        /// <summary>
        /// Miscellaneous developer-configurable settings
        /// </summary>
        private DevData m_sDevData = null;

        /// <summary>
        /// Miscellaneous shared_preference settings
        /// </summary>
        private SharedPrefsData m_sSharedPrefsData = null;

        /// <summary>
        /// The display layout of Tabbed Mode.
        /// </summary>
        private string m_sDisplayLayout = null;

        /// <summary>
        /// List of internal tools and whether they are visible or not.
        /// </summary>
        private ToolPreference[] m_ToolPrefs = null;

        private string m_Compatibility = null;

        /// <summary>
        /// We want a reference to the same Trace instance that other application has.
        /// </summary>
        private Trace m_Trace = null;

        /// <summary>
        /// Let's be verbose in INFO logs
        /// </summary>
        private bool m_bVerboseTrace = false;

        /// <summary>
        /// Contains all claims that can be applied to the current Xlite softphone device.
        /// Serialized into an attribute for easy debug.
        /// </summary>
        private Dictionary<string, SoftphoneClaimEntry> m_SoftphoneClaimsDictionary = new Dictionary<string, SoftphoneClaimEntry>();

        /// <summary>
        /// Additional configuration versions that are accepted when loading.
        /// </summary>
        private readonly string[] m_WatchedFiles = new string[1];

        /// <summary>
        /// Initialization vector used to encrypt the login nodes.
        /// </summary>
        private string c_sInitializationVector = "<INITIALIZATION_VECTOR>";

        /// <summary>
        /// Pass phrase used to encrypt the login nodes.
        /// </summary>
        private string c_sPassPhrase = "<PASS_PHRASE>";

        /// <summary>
        /// Named object used for locking
        /// </summary>
        private object m_WriteLock = new object();
        /// <summary>
        /// Named object used for locking
        /// </summary>
        private object m_ReadLock = new object();

        /// <summary>
        /// Holds the configuration elements that store their own data in the configuration file.
        /// </summary>
        private readonly ConfigurationStore m_ConfigurationStore = new ConfigurationStore();

        #endregion

        #region Allow only one Configuration Instance
        /// <summary>
        /// We only need to have one Configuration Class instantiated
        /// </summary>
        protected Configuration()
        {
            // Every collection is created here, so the Get* lookups and SaveServers never meet a
            // null dictionary before a file is loaded.
            Trace = Trace.Instance;

            ServerDictionary = new Dictionary<string, List<UserLoginDataNode>>();


            SystemUserDictionary = new Dictionary<string, Dictionary<string, SystemUserData>>();


            // With an empty array, SaveWindowLayout writes no Tools element until preferences are
            // set.
            ToolPrefs = new ToolPreference[0];

            DisplayLayout = string.Empty;


            // Gives SaveSharedPrefsData an object to serialize before any SharedPrefs element has
            // been loaded.
            mSharedPrefsData = new SharedPrefsData();
            mSharedPrefsData.SharedPrefsDataString = "";
            // Any save reported by a registered element rewrites the whole configuration file.
            m_ConfigurationStore.ChangesSaved += new EventHandler(ConfigurationStoreChangesSaved);
        }

        /// <summary>
        /// Saves without taking m_WriteLock, and the success flag is discarded.
        /// </summary>
        private void ConfigurationStoreChangesSaved(object sender, EventArgs e)
        {
            bool bResultOfSave = SaveConfigFile();
        }
        #endregion

        #region public overrided functions
        /// <summary>
        /// A registered element contributes XML on every later save and receives the UserData
        /// children on a load.
        /// </summary>
        public void RegisterConfigurationElement(ConfigurationElement configElement)
        {
            m_ConfigurationStore.Register(configElement);
        }

        public void UnRegisterConfigurationElement(ConfigurationElement configElement)
        {
            m_ConfigurationStore.Unregister(configElement);
        }
        #endregion

        #region public ConfigCls

        #region SetCurrentUser
        /// <summary>
        /// Creates the server's list if it is missing, finds the user by name, and adds a new node
        /// built from the login info only when none matches. It then returns that node's GUID.
        /// Example: for an unknown server "A", an empty list is created, a new node is added, and
        /// that new node's GUID is returned. Nothing is written to disk here, so the new node
        /// reaches the file only on the next save.
        /// </summary>
        internal string EnsureUserLoginNode(string serverMac, ServerLoginInfo serverLoginInfo)
        {
            if (!this.ServerDictionary.ContainsKey(serverMac))
                this.ServerDictionary.Add(serverMac, new List<UserLoginDataNode>());

            //Does the user node exist?
            var node = this.ServerDictionary[serverMac].Find(delegate (UserLoginDataNode item)
            {
                return item.Name.Equals(serverLoginInfo.User);
            });

            if (node == null)
                this.ServerDictionary[serverMac].Add(node = new UserLoginDataNode(serverLoginInfo));



            return node.GUID;
        }

        /// <summary>
        /// Returns null when the server key is unknown, when no user of that name exists, or when
        /// the node has no appearance.
        /// </summary>
        public string GetAppearance(string mac, string user)
        {
            string retval = null;

            if (ServerDictionary.ContainsKey(mac))
            {
                UserLoginDataNode node = ServerDictionary[mac].Find(delegate (UserLoginDataNode item)
                {
                    return item.Name.Equals(user);
                });

                if (node != null)
                    retval = node.Appearance;
            }

            return retval;
        }

        /// <summary>
        /// Returns a new empty PersonalContacts when the server or user is unknown. When the entry
        /// exists, the stored value is returned as is, which is null for users loaded without a
        /// PersonalContacts element.
        /// </summary>
        public PersonalContacts GetPersonalContacts(string mac, string user)
        {
            PersonalContacts personalContacts = new PersonalContacts();
            if (SystemUserDictionary.ContainsKey(mac))
            {
                if (SystemUserDictionary[mac].ContainsKey(user))
                    personalContacts = SystemUserDictionary[mac][user].PersonalContacts;
            }
            return personalContacts;
        }

        /// <summary>
        /// Returns the stored list itself, so changes the caller makes alter the configuration in
        /// memory. The stored value is null for users loaded with extensions but no SystemUsers
        /// element.
        /// </summary>
        public List<User> GetSystemUsers(string mac, string user)
        {
            List<User> users = new List<User>();
            if (SystemUserDictionary.ContainsKey(mac))
            {
                if (SystemUserDictionary[mac].ContainsKey(user))
                    users = SystemUserDictionary[mac][user].Users;
            }
            return users;
        }

        /// <summary>
        /// Like GetSystemUsers, this returns the stored list itself rather than a copy when the
        /// entry exists, and a new empty list otherwise.
        /// </summary>
        public List<SystemExt> GetSystemExtensions(string mac, string user)
        {
            List<SystemExt> systemExtensions = new List<SystemExt>();
            if (SystemUserDictionary.ContainsKey(mac))
            {
                if (SystemUserDictionary[mac].ContainsKey(user))
                    systemExtensions = SystemUserDictionary[mac][user].SystemExtensions;
            }
            return systemExtensions;
        }

        #endregion
        #region Load
        /// <summary>
        /// Loads up the ReaderWriter Configuration.  
        /// If the file cannot be found, then an empty configuration object, with null values  will be Instantiated, Therefore this method NEVER returns a null object
        /// </summary>
        /// <returns></returns>
        public bool Load(string fileName)
        {
            ConfigFileName = fileName;
            return Load();
        }

        /// <summary>
        /// Protected virtual so a subclass can replace file-system access. The load and save paths
        /// check existence through this, while DeleteConfigFiles calls File.Exists directly.
        /// </summary>
        protected virtual bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// With no file name, this logs an error and returns false without touching any field.
        /// </summary>
        private bool Load()
        {
            bool bLoaded = false;

            if (ConfigFileName == null)
            {
                Trace.TraceError("Configuration(): No configuration file specified; configuration not loaded.");
            }
            else
            {
                bLoaded = LoadConfigFileWithRecovery();
            }

            return bLoaded;
        }

        /// <summary>
        /// Attempts to load the backup configuration file.
        ///     If it loads, it is renamed to the proper name and the backup is created again from the "proper" file.
        ///     Otherwise the default file is loaded.
        /// </summary>
        /// <param name="bNeedWatcher"></param>
        /// <returns></returns>
        private bool LoadConfigFileTryCatch(bool bNeedWatcher)
        {
            string backupName = GetBackupFileName();

            bool bFileExists = FileExists(backupName);
            if (bFileExists)
            {
                if (LoadConfigFile(backupName))
                {
                    // The caller's flag only decides whether an extra deletion message is logged
                    // during the promotion.
                    MoveBackupFileToLegitimateFile(bNeedWatcher);
                    return true;
                }
            }


            Trace.TraceError(string.Format("Unable to locate/read backup({0}) config file.  Doesn't appear to be a backup on the last attempt to use it according to return values.  Exists as far as we know: {1}", backupName, bFileExists ? "True" : "False"));
            return LoadADefaultFile(bNeedWatcher | bFileExists);
        }

        /// <summary>
        /// Replaces the main file with the backup that just loaded and then copies it back, so both
        /// files hold the same content afterwards. The final message re-parses the backup copy to
        /// choose its wording.
        /// </summary>
        private void MoveBackupFileToLegitimateFile(bool bHadErrorLoadingBackup)
        {
            string backupFile = GetBackupFileName();


            if (bHadErrorLoadingBackup)
            {
                Trace.TraceError("Deleting configuration file that we couldn't load.");
            }

            // File.Delete does not throw when the file is absent, so this also works when only the
            // backup exists.
            FileDelete(ConfigFileFullPath);
            // File.Move throws if the destination already exists, which is why the delete above
            // must come first.
            FileMove(backupFile, ConfigFileFullPath);
            // Overwrite is false, which works only because the move above has just freed the
            // backup name.
            FileCopy(ConfigFileFullPath, backupFile, false);

            Trace.TraceError(GetCorruptListForMessage(backupFile));
        }

        protected virtual void FileCopy(string src, string dest, bool overwrite)
        {
            System.IO.File.Copy(src, dest, overwrite);
        }

        protected virtual void FileMove(string src, string dest)
        {
            System.IO.File.Move(src, dest);
        }

        protected virtual void FileDelete(string file)
        {
            System.IO.File.Delete(file);
        }

        /// <summary>
        /// Writes the current in-memory state to disk and then reads it back. Because
        /// SaveConfigFile moves the existing main file to the backup name, a main file that could
        /// not be parsed ends up as the new backup.
        /// </summary>
        private bool LoadADefaultFile(bool bNeedWatcher)
        {
            if (bNeedWatcher)
            {
                Trace.TraceError("Unable to load backup configuration file, will reload defaults.");
            }

            Trace.TraceInformation("Attempting to load the last loaded configuration file.");
            if (SaveConfigFile())
            {
                if (LoadConfigFile(ConfigFileFullPath))
                {
                    return true;
                }
            }

            Trace.TraceError("Unable to locate configuration file.  Reverting back to default memory structures.");
            return false;
        }

        /// <summary>
        /// Example: "C:\data\cfg.xml" becomes "C:\data\cfg.bck".
        /// </summary>
        private string GetBackupFileName()
        {
            return Path.ChangeExtension(ConfigFileFullPath, BACKUP_FILE_EXTENSION);
        }

        /// <summary>
        /// Only checks that the file parses as XML; the configuration objects are left untouched.
        /// The message says the backup is corrupt too when it does not parse.
        /// </summary>
        private string GetCorruptListForMessage(string sFirstFile)
        {
            XmlDocument temp;
            if (!LoadConfigFileToDocument(sFirstFile, out temp))
                return string.Format("Both the configuration file and its backup '{0}' are corrupt, reverting to the default configuration", sFirstFile);


            return string.Format("The configuration file was corrupt and replaced with the backup file '{0}'", sFirstFile);
        }

        /// <summary>
        /// Saves the current configuration to disk.
        /// </summary>
        public void Save()
        {
            bool bResultOfSave = SaveConfigFile();
        }

        /// <summary>
        /// Saves the login info, keeping the current 'dont ask' setting.
        /// </summary>
        /// <param name="loginInfo">The login info that was used to logon</param>
        public void Save(ServerLoginInfo loginInfo)
        {
            Save(loginInfo, LastUsersDontAsk);
        }

        /// <summary>
        /// Saves the necessary fields to the Configuration Object, and then does a global save.
        /// </summary>
        /// <param name="loginInfo">The login info that was used to logon</param>
        /// <param name="dontAsk">If the use checked the dont ask again box</param>
        public void Save(ServerLoginInfo loginInfo, bool dontAsk)
        {
            lock (this.m_WriteLock)
            {
                LastLogin.UpdateFrom(loginInfo);
                LastUsersDontAsk = dontAsk;
                Initialized = true;

                bool bResultOfSave = SaveConfigFile();
            }
        }

        /// <summary>
        /// An empty id is not written. The next load then restores it as an empty string, because a
        /// missing attribute reads as string.Empty.
        /// </summary>
        public void SaveAnalyticsClientId(string clientId)
        {
            lock (this.m_WriteLock)
            {
                AnalyticsClientId = clientId;

                bool bResultOfSave = SaveConfigFile();
            }
        }

        /// <summary>
        /// Only sets the flag to true; nothing in this class sets it back to false.
        /// </summary>
        public void SetustomerExperienceImprovementNotificationDone()
        {
            lock (this.m_WriteLock)
            {
                CustomerExperienceImprovementNotificationDone = true;

                SaveConfigFile();
            }
        }

        public void SaveDisplay(WindowLayoutData windowLayout, string displayLayout)
        {
            lock (this.m_WriteLock)
            {
                WindowLayout = windowLayout;
                DisplayLayout = displayLayout;

                bool bResultOfSave = SaveConfigFile();
            }
        }

        /// <summary>
        /// A null or empty array writes no Tools element, so a later load keeps whatever ToolPrefs
        /// already holds.
        /// </summary>
        public void SaveToolPrefences(ToolPreference[] toolPrefs)
        {
            lock (this.m_WriteLock)
            {
                ToolPrefs = toolPrefs;

                bool bResultOfSave = SaveConfigFile();
            }
        }

        /// <summary>
        /// The string must be well-formed XML with a single root, because SaveConfigFile parses it
        /// with LoadXml. Otherwise that save throws inside its try, is logged, and writes no file.
        /// </summary>
        public void SaveCompatibility(string compatibilityStr)
        {
            lock (this.m_WriteLock)
            {
                Compatibility = compatibilityStr;
                SaveConfigFile();
            }
        }
        #endregion
        #region Licensing

        /// <summary>
        /// Creates an empty list for an unknown server even when no save follows. The file is
        /// written only when the named user exists.
        /// </summary>
        public void SaveAppearance(string serverMac, string sysUser, string appearance)
        {
            lock (this.m_WriteLock)
            {
                if (!ServerDictionary.ContainsKey(serverMac))
                {
                    ServerDictionary[serverMac] = new List<UserLoginDataNode>();
                }
                var node = ServerDictionary[serverMac].Find(delegate (UserLoginDataNode item)
                {
                    return item.Name.Equals(sysUser);
                });
                if (node != null)
                {
                    node.Appearance = appearance;
                    bool bResultOfSave = SaveConfigFile();
                }
            }
        }

        /// <summary>
        /// For an existing entry, only users and extensions are replaced, and its personal contacts
        /// are kept. A new entry gets an empty PersonalContacts through the two-argument
        /// constructor. The file is always saved afterwards.
        /// </summary>
        public void SaveSystemData(string serverMac, string sysUser, List<User> users, List<SystemExt> extensions)
        {
            lock (this.m_WriteLock)
            {
                if (SystemUserDictionary.ContainsKey(serverMac))
                {
                    if (SystemUserDictionary[serverMac].ContainsKey(sysUser))
                    {
                        SystemUserDictionary[serverMac][sysUser].Users = users;
                        SystemUserDictionary[serverMac][sysUser].SystemExtensions = extensions;
                    }
                    else
                    {
                        SystemUserDictionary[serverMac][sysUser] = new SystemUserData(users, extensions);
                    }
                }
                else
                {
                    SystemUserDictionary[serverMac] = new Dictionary<string, SystemUserData>();
                    SystemUserDictionary[serverMac][sysUser] = new SystemUserData(users, extensions);
                }
                bool bResultOfSave = SaveConfigFile();
            }
        }

        /// <summary>
        /// Holds m_ReadLock so a load never overlaps a save, which takes the same lock.
        /// </summary>
        private bool LoadConfigFile(string configurationFile)
        {
            bool bLoaded;

            lock (this.m_ReadLock)
            {
                bLoaded = LoadConfigFileToConfigObjects(configurationFile);
            }

            return bLoaded;
        }

        /// <summary>
        /// Creates an XmlDocument for the passed in configuration file
        /// </summary>
        /// <param name="configurationFile"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private bool LoadConfigFileToDocument(string configurationFile, out XmlDocument doc)
        {
            bool bSuccess = false;
            Stream stream = null;
            doc = new XmlDocument();
            doc.XmlResolver = null;

            try
            {
                stream = OpenFileStreamForRead(configurationFile);
                doc.Load(stream);
                bSuccess = true;
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("Didn't load configuration file: {0}: {1}", configurationFile, e.Message));
                doc = null;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream = null;
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// FileShare.Read lets other readers open the file at the same time.
        /// </summary>
        protected virtual Stream OpenFileStreamForRead(string filePath)
        {
            return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        private bool LoadConfigFileToConfigObjects(string configurationFile)
        {
            Trace.TraceStart();
            string xmlStatus = string.Empty;
            bool bLoaded = false;

            try
            {
                XmlDocument doc;
                XmlElement el = null;
                string sVersion = string.Empty;
                // bLoaded is set true here only to mark that the document parsed, then reset to
                // false. It becomes true again only after the root name and version checks pass
                // and every child has been visited.
                if ((bLoaded = LoadConfigFileToDocument(configurationFile, out doc)))
                {
                    bLoaded = false;
                    el = doc.DocumentElement;
                    if ("Configuration" == el.Name && IsValidVersion(sVersion = el.GetAttribute(c_sAttrib_Version)))
                    {
                        Initialized = GetBoolFromAttribute(el, c_sAttrib_Initialized);
                        LastUsersDontAsk = GetBoolFromAttribute(el, c_sAttrib_DontAsk);

                        // A missing attribute becomes null rather than empty, and SaveConfigFile
                        // leaves null values out. This keeps absent attributes absent after a
                        // save.
                        this.Handset = el.HasAttribute(c_sAttrib_CurrentHandset) ? el.GetAttribute(c_sAttrib_CurrentHandset) : null;
                        this.SoftphoneHandset = el.HasAttribute(c_sAttrib_CurrentSoftphoneHandset) ? el.GetAttribute(c_sAttrib_CurrentSoftphoneHandset) : null;
                        this.SoftphoneClaims = el.HasAttribute(c_sAttrib_SoftphoneClaims_v2) ? el.GetAttribute(c_sAttrib_SoftphoneClaims_v2) : null;
                        // Rebuilds the claim dictionary from the attribute just read, merging with
                        // any entries already present.
                        ParseSoftphoneClaims(SoftphoneClaims);
                        AnalyticsClientId = el.HasAttribute(c_sAttrib_AnalyticsClientId) ? el.GetAttribute(c_sAttrib_AnalyticsClientId) : string.Empty;
                        CustomerExperienceImprovementNotificationDone = GetBoolFromAttribute(el, c_sAttrib_CustomerExperienceImprovementNotificationDone);
                        EnableExtremelyVerboseLogging = GetBoolFromAttribute(el, c_sAttrib_EnableExtremelyVerboseLogging);
                        EnableBlatantErrors = GetBoolFromAttribute(el, c_sAttrib_EnableBlatantErrors);

                        // One of the plain-text element names below stops processing of the
                        // remaining children. Values loaded before it are kept, xmlStatus is set,
                        // and bLoaded still becomes true.
                        bool bAllWorkWasDone = true;
                        foreach (XmlNode node in el.ChildNodes)
                        {
                            if (bAllWorkWasDone == false)
                                break;
                            switch (node.Name)
                            {
                                // Decrypts the element and copies a login found inside into
                                // LastLogin. A Messages element inside also sets MessageCenterPin.
                                case c_sNodeEncryptedData:
                                    object autoLoginNode = ExtractLoginInfo(node);
                                    if (autoLoginNode is ServerLoginInfo)
                                    {
                                        LastLogin.UpdateFrom(autoLoginNode as ServerLoginInfo);
                                    }
                                    break;
                                case c_sNodeLogin:
                                case c_sLastLogin:
                                case c_sNodeMessages:
                                    xmlStatus = string.Format("Could not LoadWindowLayoutData from {0}", node.Name);
                                    bAllWorkWasDone = false;
                                    break;
                                case c_sServersNode:
                                    LoadServers(node);
                                    break;
                                case c_sCompatibilityNode:
                                    // Stored as raw outer XML and written back unchanged by
                                    // SaveConfigFile.
                                    this.Compatibility = (node as XmlElement).OuterXml;
                                    break;
                                case WindowLayoutNodeName:
                                    LoadWindowLayoutData(node);
                                    break;
                                case DevNodeName:
                                    LoadDevData(node);
                                    break;
                                case SharedPrefsNodeName:
                                    LoadSharedPrefsData(node);
                                    break;
                                // Handed to the configuration store, which passes the child nodes
                                // to its registered elements.
                                case c_sUserData:
                                    m_ConfigurationStore.LoadChildNodes(node);
                                    break;
                            }
                        }

                        bLoaded = true;
                    }
                    else
                        xmlStatus = string.Format("The XML configuration file is invalid.  Tag <{0}> is missing version attribute or version \"{1}\" is not supported.", el.Name, sVersion);
                }
                else
                    xmlStatus = "Unable to find the configuration file.";
            }
            catch (Exception ex)
            {
                xmlStatus = string.Format("Unable to load {0}.  {1}", configurationFile, ex.Message);
            }

            if (!bLoaded)
            {
                if (!string.IsNullOrEmpty(xmlStatus))
                {
                    Trace.TraceError(xmlStatus);
                }
            }

            Trace.TraceStop();

            return bLoaded;

        }

        /// <summary>
        /// Convert.ToBoolean accepts "True" or "False" in any case and throws FormatException on
        /// other text, which the caller's catch handles. A missing attribute gives false.
        /// </summary>
        private static bool GetBoolFromAttribute(XmlElement el, string CyAttrib_Name)
        {
            bool value;
            if (el.HasAttribute(CyAttrib_Name))
                value = Convert.ToBoolean(el.GetAttribute(CyAttrib_Name));
            else
                value = false;
            return value;
        }

        /// <summary>
        /// When we read in the file, make sure that we have the present version of the XML
        /// </summary>
        /// <param name="sVersion"></param>
        /// <returns></returns>
        private bool IsValidVersion(string sVersion)
        {
            if (sVersion == c_sVersion)
                return true;
            else
            {
                string[] versions = m_WatchedFiles;
                for (int i = 0; i < versions.Length; i++)
                {
                    if (versions[i] == sVersion)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decrypts an encrypted node and returns the login info it holds.
        /// The message center pin held in the same node is stored as well.
        /// </summary>
        /// <param name="nodeEncrypted"></param>
        /// <returns></returns>
        private object ExtractLoginInfo(XmlNode nodeEncrypted)
        {
            object result = null;
            RijndaelEncryptionHelper encryptionHelper = new RijndaelEncryptionHelper();
            SymmetricAlgorithm cryptoProvider = encryptionHelper.CreateRijndaelAlgorithm(c_sInitializationVector, c_sPassPhrase);

            XmlDocument docEncrypted = new XmlDocument();
            docEncrypted.LoadXml(nodeEncrypted.OuterXml);
            encryptionHelper.DecryptXmlElement(docEncrypted.DocumentElement, cryptoProvider);

            // The decrypted markup is turned into bytes and loaded into a fresh document with no
            // resolver, so the checks below see plain elements.
            MemoryStream stream = new MemoryStream(CharacterEncoder.GetBytes(docEncrypted.InnerXml));
            XmlDocument docDecrypted = new XmlDocument();
            docDecrypted.XmlResolver = null;
            docDecrypted.Load(stream);
            stream.Close();

            XmlElement el = docDecrypted.DocumentElement;
            if (el.Name == c_sNodeEncryptedNode)
            {
                string firstChildName = el.FirstChild.Name;
                if (firstChildName == c_sNodeLogin || firstChildName == c_sLastLogin)
                {
                    result = CreateLoginInfo(el.FirstChild as XmlElement);
                }
                else if (firstChildName != c_sNodeMessages)
                {
                    throw new ArgumentException("Unexpected node inside the encrypted configuration data.");
                }

                foreach (XmlElement child in el.ChildNodes)
                {
                    if (child.Name.Equals(c_sNodeMessages))
                    {
                        if (child.HasAttribute(c_sAttrib_MessagesPin))
                        {
                            MessageCenterPin = child.GetAttribute(c_sAttrib_MessagesPin);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Takes a login node and converts it to a loginInfo.
        /// </summary>
        /// <param name="nodeLogin"></param>
        /// <returns></returns>
        private ServerLoginInfo CreateLoginInfo(XmlElement nodeLogin)
        {
            Trace.TraceStart();
            ServerLoginInfo result = null;
            if (nodeLogin != null)
            {
                result = ServerLoginInfo.Create();
                result.User = nodeLogin.GetAttribute(c_sAttrib_UserName);
                result.Password = nodeLogin.GetAttribute(c_sAttrib_PassWord);
                if (nodeLogin.HasAttribute(c_sAttrib_Host))
                {
                    result.Host = nodeLogin.GetAttribute(c_sAttrib_Host);
                }
                else if (nodeLogin.HasAttribute(c_sAttrib_IPV4Address))
                {
                    result.Host = nodeLogin.GetAttribute(c_sAttrib_IPV4Address);
                }
                result.UseSoftphone = GetBoolFromAttribute(nodeLogin, c_sAttrib_UseSoftphone);
            }

            Trace.TraceStop();
            return result;
        }

        /// <summary>
        /// Loads up the servers and individual servers
        /// </summary>
        /// <param name="nodeServers"></param>
        private void LoadServers(XmlNode nodeServers)
        {
            foreach (XmlElement node in nodeServers.ChildNodes)
            {
                if (node.Name == c_sServerNode)
                {
                    if (node.HasAttribute(c_sAttrib_Name))
                    {
                        string mac;

                        mac = node.GetAttribute(c_sAttrib_Name);
                        List<UserLoginDataNode> userLoginDataNodes = new List<UserLoginDataNode>();
                        Dictionary<string, SystemUserData> dictSystemUserData = new Dictionary<string, SystemUserData>();
                        // Get all the user nodes
                        foreach (XmlElement child in node.ChildNodes)
                            LoadUserNodes(child, ref userLoginDataNodes, ref dictSystemUserData);

                        // Save it to the configuration-level file
                        ServerDictionary[mac] = userLoginDataNodes;
                        SystemUserDictionary[mac] = dictSystemUserData;
                    }
                }
            }
        }

        /// <summary>
        /// Retrieve the name and login information of the server user, along with its system data.
        /// </summary>
        /// <param name="childNode"></param>
        private void LoadUserNodes(XmlElement childNode, ref List<UserLoginDataNode> dictUserLoginDataNodes, ref Dictionary<string, SystemUserData> dictSystemUserData)
        {
            if (childNode.Name == c_sUserNode)
            {
                StringReader sr = null;

                ServerLoginInfo loginInfo = null;

                //Load the name
                string name = null;
                if (childNode.HasAttribute(c_sAttrib_UserName))
                {
                    name = childNode.GetAttribute(c_sAttrib_UserName);
                }

                string guid = null;
                if (childNode.HasAttribute(c_sAttrib_GUID))
                {
                    guid = childNode.GetAttribute(c_sAttrib_GUID);
                }

                string appearance = null;
                if (childNode.HasAttribute(c_sAttrib_Appearance))
                {
                    appearance = childNode.GetAttribute(c_sAttrib_Appearance);
                }

                List<User> users = null;
                List<SystemExt> systemExtensions = new List<SystemExt>();
                PersonalContacts personalContacts = null;
                // Load the login info
                foreach (XmlElement nodeChild in childNode.ChildNodes)
                {
                    switch (nodeChild.Name)
                    {
                        case c_sNodeEncryptedData:
                            {
                                object autoLoginNode = ExtractLoginInfo(nodeChild);
                                if (autoLoginNode is ServerLoginInfo)
                                {
                                    loginInfo = autoLoginNode as ServerLoginInfo;
                                }
                                break;
                            }
                        case c_sSystemUsersNode:
                            {
                                users = LoadSystemUsers(nodeChild);
                                break;
                            }
                        case c_sSystemExtensionsNode:
                            {
                                // Extensions and speed dials are merged into one list. The only
                                // difference between them is the second SystemExt constructor
                                // argument: 0 here and 1 for speed dials.
                                systemExtensions.AddRange(LoadSystemExtensions(nodeChild));
                                break;
                            }
                        case c_sSpeedDialsNode:
                            {
                                systemExtensions.AddRange(LoadSpeedDials(nodeChild));
                                break;
                            }
                        case c_sPersonalContacts:
                            {
                                sr = new StringReader(nodeChild.OuterXml);
                                // Deserialized from the element's own markup with the shared
                                // static serializer.
                                personalContacts = (PersonalContacts)m_PersonalContactSerializer.Deserialize(sr);

                                break;
                            }
                    }
                }

                UserLoginDataNode uldn = new UserLoginDataNode(loginInfo);
                uldn.Name = name;
                uldn.GUID = guid;
                uldn.Appearance = appearance;
                dictUserLoginDataNodes.Add(uldn);

                if ((users != null) || ((systemExtensions != null) && (systemExtensions.Count > 0)) || (personalContacts != null))
                {
                    SystemUserData sysUserData = new SystemUserData(users, systemExtensions, personalContacts);
                    dictSystemUserData[name] = sysUserData;
                }
            }
        }

        /// <summary>
        /// Loads up System user nodes
        /// </summary>
        /// <param name="nodeSystemExtensions"></param>
        private List<User> LoadSystemUsers(XmlElement nodeSystemExtensions)
        {
            List<User> users = new List<User>();
            User sysUser = null;
            foreach (XmlElement child in nodeSystemExtensions.ChildNodes)
            {
                //Load the name
                if (child.HasAttribute(c_sAttrib_UserName))
                {
                    if (child.HasAttribute(c_sAttrib_Extension))
                    {
                        sysUser = new User(child.GetAttribute(c_sAttrib_UserName));
                        sysUser.Extension = child.GetAttribute(c_sAttrib_Extension);
                        if (child.HasAttribute(c_sAttrib_Favorite))
                        {
                            sysUser.IsFavorite = Convert.ToBoolean(child.GetAttribute(c_sAttrib_Favorite));
                        }
                        users.Add(sysUser);
                    }
                }
            }

            return users;
        }

        /// <summary>
        /// Loads up System extension nodes
        /// </summary>
        /// <param name="nodeSystemExtensions"></param>
        private List<SystemExt> LoadSystemExtensions(XmlElement nodeSystemExtensions)
        {
            List<SystemExt> systemExtensions = new List<SystemExt>();
            SystemExt systemExtension = null;
            foreach (XmlElement child in nodeSystemExtensions.ChildNodes)
            {
                //Load the name
                if (child.HasAttribute(c_sAttrib_Extension))
                {
                    systemExtension = new SystemExt(child.GetAttribute(c_sAttrib_Extension), 0);
                    if (child.HasAttribute(c_sAttrib_Favorite))
                    {
                        systemExtension.IsFavorite = Convert.ToBoolean(child.GetAttribute(c_sAttrib_Favorite));
                    }
                    systemExtensions.Add(systemExtension);
                }
            }

            return systemExtensions;
        }

        /// <summary>
        /// Loads up speed dial nodes
        /// </summary>
        /// <param name="nodeSpeedDials"></param>
        private List<SystemExt> LoadSpeedDials(XmlElement nodeSpeedDials)
        {
            List<SystemExt> systemSpeedDials = new List<SystemExt>();
            SystemExt systemExtension = null;
            foreach (XmlElement child in nodeSpeedDials.ChildNodes)
            {
                //Load the name
                if (child.HasAttribute(c_sAttrib_Extension))
                {
                    systemExtension = new SystemExt(child.GetAttribute(c_sAttrib_Extension), 1);
                    if (child.HasAttribute(c_sAttrib_Favorite))
                    {
                        systemExtension.IsFavorite = Convert.ToBoolean(child.GetAttribute(c_sAttrib_Favorite));
                    }
                    systemSpeedDials.Add(systemExtension);
                }
            }

            return systemSpeedDials;
        }

        /// <summary>
        /// Handle the reading of this node
        /// </summary>
        /// <param name="nodeWindowLayout"></param>
        private void LoadWindowLayoutData(XmlNode nodeWindowLayout)
        {
            StringReader sr = new StringReader((nodeWindowLayout as XmlElement).OuterXml);

            WindowLayout = (WindowLayoutData)m_WindowLayoutSerializer.Deserialize(sr);

            XmlNode nodeDisplay = nodeWindowLayout.SelectSingleNode(c_sDisplayNode);

            if (nodeDisplay != null)
            {
                DisplayLayout = nodeDisplay.InnerText;
            }

            XmlNode nodeTools = nodeWindowLayout.SelectSingleNode(c_sToolsNode);

            if (nodeTools != null)
            {
                foreach (XmlElement child in nodeTools.ChildNodes)
                {
                    if (child.HasAttribute(c_sAttrib_Name))
                    {
                        // Only the first tool with this name is examined. A Visibility of exactly
                        // eTabbed is rewritten to eFloating in the XML before deserialization, so
                        // that tool is never loaded as tabbed; any other value is left as it is.
                        if (child.GetAttribute(c_sAttrib_Name).Equals(cCats.c_sExtendedName))
                        {
                            if (!child.HasAttribute(c_sAttrib_Visibility)
                              || !child.GetAttribute(c_sAttrib_Visibility).Equals(DisplayOrder.eTabbed.ToString()))
                            {
                                break;
                            }

                            child.SetAttribute(c_sAttrib_Visibility, DisplayOrder.eFloating.ToString());
                            break;
                        }
                    }
                }

                // Re-reads the possibly edited Tools element, so the deserialized preferences
                // include the visibility rewrite.
                sr = new StringReader(nodeTools.OuterXml);

                ToolPrefs = (ToolPreference[])m_ToolPrefSerializer.Deserialize(sr);
            }
        }

        /// <summary>
        /// Load up info about the Xlite softphone device.
        /// </summary>
        /// <param name="nodeDev"></param>
        private void LoadDevData(XmlNode nodeDev)
        {
            StringReader sr = new StringReader((nodeDev as XmlElement).OuterXml);
            mDevData = (DevData)m_DevDataSerializer.Deserialize(sr);

            XmlNode nodeSoftphoneDir = nodeDev.SelectSingleNode(c_sSoftphoneDirNode);
            if (nodeSoftphoneDir != null)
            {
                mDevData.SoftphoneDir = nodeSoftphoneDir.InnerText;
            }
        }

        /// <summary>
        /// Load up info about the miscellaneous shared prefs settings.
        /// </summary>
        /// <param name="nodeSharedPrefs"></param>
        private void LoadSharedPrefsData(XmlNode nodeSharedPrefs)
        {
            StringReader sr = new StringReader((nodeSharedPrefs as XmlElement).OuterXml);
            mSharedPrefsData = (SharedPrefsData)m_SharedPrefsDataSerializer.Deserialize(sr);
        }

        /// <summary>
        /// Saves updated contents to disk
        /// </summary>
        private bool SaveConfigFile()
        {
            bool bSaved = false;
            String errorMessage = String.Empty;
            // Advanced before each risky stage, so the error message names where the failure
            // happened.
            SaveStep step = SaveStep.Prepare;

            lock (this.m_ReadLock)
            {
                Stream stream = null;

                try
                {
                    string temporaryName = null;
                    string backupName = null;

                    // Comes before the delete below, because File.Delete throws when the directory
                    // itself is missing.
                    CreateConfigDirectoryIfNotThere();
                    string configFile = ConfigFileFullPath;
                    backupName = Path.ChangeExtension(configFile, BACKUP_FILE_EXTENSION);
                    temporaryName = Path.ChangeExtension(configFile, TEMPORARY_FILE_EXTENSION);

                    // Must happen before opening the temporary file. OpenFileStreamForWrite uses
                    // OpenOrCreate, which does not truncate, so longer old content would otherwise
                    // remain after the new XML.
                    FileDelete(temporaryName);

                    XmlDocument doc = new XmlDocument();

                    XmlElement root = doc.CreateElement("Configuration");

                    root.SetAttribute(c_sAttrib_Version, c_sVersion);

                    SetBoolAttribute(root, c_sAttrib_Initialized, Initialized);
                    SetBoolAttribute(root, c_sAttrib_DontAsk, LastUsersDontAsk);
                    SetBoolAttribute(root, c_sAttrib_CustomerExperienceImprovementNotificationDone, CustomerExperienceImprovementNotificationDone);
                    SetBoolAttribute(root, c_sAttrib_EnableExtremelyVerboseLogging, EnableExtremelyVerboseLogging);
                    SetBoolAttribute(root, c_sAttrib_EnableBlatantErrors, EnableBlatantErrors);

                    // A null handset is left out, which keeps it null after the next load. An
                    // empty string is written as an empty attribute.
                    if (this.Handset != null)
                        root.SetAttribute(c_sAttrib_CurrentHandset, this.Handset);

                    if (null != SoftphoneHandset)
                    {
                        root.SetAttribute(c_sAttrib_CurrentSoftphoneHandset, SoftphoneHandset);
                    }

                    if (null != SoftphoneClaims)
                        root.SetAttribute(c_sAttrib_SoftphoneClaims_v2, SoftphoneClaims);


                    if (!string.IsNullOrEmpty(AnalyticsClientId))
                        root.SetAttribute(c_sAttrib_AnalyticsClientId, AnalyticsClientId);

                    // The last login and the message PIN share one EncryptedNode wrapper, which is
                    // encrypted in place. The wrapper's first child afterwards is appended to the
                    // root, and load looks for it under the EncryptedData name.
                    XmlElement login = CreateNodeFromLoginInfo(doc.CreateElement(c_sLastLogin), LastLogin);
                    XmlElement encryptedNode = doc.CreateElement(c_sNodeEncryptedNode);
                    XmlNode nodeLogin = encryptedNode.AppendChild(login);

                    XmlElement loginMessage = CreateLoginMessageInfo(doc.CreateElement(c_sNodeMessages), MessageCenterPin);
                    XmlNode nodeLoginMessage = encryptedNode.AppendChild(loginMessage);
                    EncryptNode(ref encryptedNode);

                    XmlNode nodeEncryptedData = root.AppendChild(encryptedNode.ChildNodes[0]);

                    // Always written, even with no servers, so the element is present in every
                    // saved file.
                    XmlNode nodeServers = root.AppendChild(SaveServers(doc));

                    XmlNode nodeWindowLayoutData = root.AppendChild(SaveWindowLayout(doc));

                    // SaveDevData and SaveSharedPrefsData return null when the serialized element
                    // has no children, so no empty element is written.
                    XmlNode nodeDev = SaveDevData(doc);
                    if (null != nodeDev)
                    {
                        root.AppendChild(nodeDev);
                    }

                    XmlNode nodeSharedPrefs = SaveSharedPrefsData(doc);
                    if (null != nodeSharedPrefs)
                    {
                        XmlNode nodeSaveSharedPrefs = root.AppendChild(nodeSharedPrefs);
                    }

                    // Registered configuration elements add their XML to the root here, before the
                    // compatibility element and before the root joins the document.
                    root = (XmlElement)m_ConfigurationStore.AppendAllXml(root);

                    if (Compatibility != null)
                    {
                        XmlDocument docCompatibility = new XmlDocument();
                        docCompatibility.LoadXml(Compatibility);
                        // ImportNode is required because a node created by another XmlDocument
                        // cannot be appended to this one directly.
                        XmlNode nodeCompatibility = doc.ImportNode(docCompatibility.DocumentElement, true);
                        XmlNode nodeSaveCompatibility = root.AppendChild(nodeCompatibility);
                    }

                    doc.AppendChild(root);

                    XmlDocument doc2;

                    step = SaveStep.WriteTemp;
                    stream = OpenFileStreamForWrite(temporaryName);
                    // A null encoding makes XmlTextWriter write UTF-8 and leave the encoding out
                    // of the declaration.
                    XmlTextWriter xtw = new XmlTextWriter(stream, null);
                    xtw.Formatting = Formatting.Indented;


                    doc.Save(xtw);

                    xtw.Close();
                    stream.Close();
                    stream = null;

                    // Re-parses the temporary file. Files are rotated only if it parses; otherwise
                    // the current file and backup stay untouched and the temporary file is left
                    // behind.
                    step = SaveStep.Validate;
                    if (LoadConfigFileToDocument(temporaryName, out doc2))
                    {
                        doc2 = null;
                        FileDelete(backupName);

                        step = SaveStep.BackupOld;
                        configFile = ConfigFileFullPath;
                        // A first save has no current file, so only the temporary file is moved.
                        if (FileExists(configFile))
                            FileMove(configFile, backupName);

                        // If this move fails, no file exists under the main name and the previous
                        // version sits under the backup name, which is the file
                        // LoadConfigFileTryCatch tries first.
                        step = SaveStep.ReplaceCurrent;
                        FileMove(temporaryName, configFile);

                        step = SaveStep.Complete;
                        bSaved = true;
                    }
                    else
                    {
                        Trace.TraceError("We had an error trying to reload our temporary file before moving it to it's real location, the configuration was not saved");
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = String.Format("Saving the configuration failed at step {0}, the file was probably in use.  Recieved this Message: {1}", step.ToString(), ex.Message);
                    Trace.TraceError(errorMessage);
                }
                finally
                {
                    // Closes the stream when an exception happens between opening and closing it
                    // above.
                    if (stream != null)
                    {
                        stream.Close();
                        stream = null;
                    }
                }
            }

            return bSaved;
        }

        /// <summary>
        /// Helper method to shorten Compact save method calls
        /// </summary>
        private static void SetBoolAttribute(XmlElement root, string CyAttrib_Name, bool bValue)
        {
            root.SetAttribute(CyAttrib_Name, Convert.ToString(bValue));
        }

        /// <summary>
        /// Creates the Configuration directory if it doesn't already exist
        /// </summary>
        protected virtual void CreateConfigDirectoryIfNotThere()
        {
            string dir = null;

            dir = Path.GetDirectoryName(ConfigFileFullPath);
            if (!Directory.Exists(dir))
            {
                DirectoryInfo dirInfo = Directory.CreateDirectory(dir);
            }

        }

        /// <summary>
        /// OpenOrCreate keeps any existing bytes, which is why SaveConfigFile deletes the temporary
        /// file before calling this.
        /// </summary>
        protected virtual Stream OpenFileStreamForWrite(string filePath)
        {
            return new FileStream(filePath, FileMode.OpenOrCreate);
        }

        /// <summary>
        /// Transforms a server node to an XmlNode which we can then save
        /// </summary>
        /// <returns></returns>
        private XmlElement CreateNodeFromLoginInfo(XmlElement loginInfoNode, ServerLoginInfo node)
        {
            loginInfoNode.SetAttribute(c_sAttrib_UserName, node.User);
            loginInfoNode.SetAttribute(c_sAttrib_PassWord, node.Password);
            loginInfoNode.SetAttribute(c_sAttrib_IPV4Address, node.Host);
            SetBoolAttribute(loginInfoNode, c_sAttrib_UseSoftphone, node.UseSoftphone);

            return loginInfoNode;
        }

        private XmlElement CreateLoginMessageInfo(XmlElement loginMessageInfoNode, string loginMessagePin)
        {
            loginMessageInfoNode.SetAttribute(c_sAttrib_MessagesPin, loginMessagePin);

            return loginMessageInfoNode;
        }

        /// <summary>
        /// A new helper and algorithm are built from the same initialization vector and pass phrase
        /// on each call. The element is passed by ref, and callers read its first child afterwards.
        /// </summary>
        private void EncryptNode(ref XmlElement nodeLogin)
        {
            RijndaelEncryptionHelper encryptionHelper = new RijndaelEncryptionHelper();
            SymmetricAlgorithm cryptoProvider = encryptionHelper.CreateRijndaelAlgorithm(c_sInitializationVector, c_sPassPhrase);
            encryptionHelper.EncryptXmlElement(ref nodeLogin, cryptoProvider);
        }

        /// <summary>
        /// Writes one Server element per dictionary key, with one User element per login node. Each
        /// user's login is encrypted separately under the Login name. A server whose list is null
        /// is skipped entirely.
        /// </summary>
        private XmlNode SaveServers(XmlDocument doc)
        {
            XmlElement el = null;
            XmlElement nodeLogin = null;
            Dictionary<string, SystemUserData> dictSysUserData;

            XmlNode nodeServers = doc.CreateElement(c_sServersNode);
            foreach (string serverMac in ServerDictionary.Keys)
            {
                XmlElement nodeServer = doc.CreateElement(c_sServerNode);
                nodeServer.SetAttribute(c_sAttrib_Name, serverMac);

                List<UserLoginDataNode> userDataNodes = ServerDictionary[serverMac];
                if (userDataNodes != null)
                {
                    if (SystemUserDictionary.ContainsKey(serverMac))
                    {
                        dictSysUserData = SystemUserDictionary[serverMac];
                    }
                    else
                    {
                        dictSysUserData = null;
                    }
                    foreach (UserLoginDataNode userData in userDataNodes)
                    {
                        XmlElement nodeUserNode = doc.CreateElement(c_sUserNode);
                        nodeUserNode.SetAttribute(c_sAttrib_UserName, userData.Name);
                        nodeUserNode.SetAttribute(c_sAttrib_GUID, userData.GUID);
                        if (!string.IsNullOrEmpty(userData.Appearance))
                        {
                            nodeUserNode.SetAttribute(c_sAttrib_Appearance, userData.Appearance);
                        }
                        
                        el = CreateNodeFromLoginInfo(doc.CreateElement(c_sNodeLogin), userData.Login);
                        nodeLogin = doc.CreateElement(c_sNodeEncryptedNode);
                        XmlNode AppendedChild = nodeLogin.AppendChild(el);
                        EncryptNode(ref nodeLogin);
                        // Only the encrypted content is moved into the User element; the wrapper
                        // itself is discarded.
                        nodeUserNode.AppendChild(nodeLogin.FirstChild);

                        if (null != dictSysUserData)
                        {
                            // System data is looked up by the login node's Name, so it is written
                            // only when a login node with the same name exists.
                            if (dictSysUserData.ContainsKey(userData.Name))
                            {
                                LoadSystemUserData(doc, dictSysUserData[userData.Name], ref nodeUserNode);
                            }
                        }

                        nodeServer.AppendChild(nodeUserNode);
                    }
                    XmlNode appendedServer = nodeServers.AppendChild(nodeServer);
                }
            }
            return nodeServers;
        }

        /// <summary>
        /// Appends the user's system data to the User element. A non-null Users list writes a
        /// SystemUsers element even when empty, while extensions are written only when there is at
        /// least one. Every extension goes under SystemExtensions.
        /// </summary>
        private void LoadSystemUserData(XmlDocument doc, SystemUserData sysUserData, ref XmlElement nodeUserNode)
        {
            XmlElement nodeSystemUserNode = null;
            XmlElement nodeSystemExtensionNode = null;
            if (null != sysUserData.Users)
            {
                XmlNode nodeSystemUsersNode = doc.CreateElement(c_sSystemUsersNode);
                foreach (User user in sysUserData.Users)
                {
                    User sysUser = user;
                    nodeSystemUserNode = doc.CreateElement(c_sSystemUserNode);
                    // The UserName attribute takes Name.Uid, while LoadSystemUsers passes the
                    // attribute text to the User constructor.
                    nodeSystemUserNode.SetAttribute(c_sAttrib_UserName, sysUser.Name.Uid);
                    nodeSystemUserNode.SetAttribute(c_sAttrib_Extension, sysUser.Extension);
                    nodeSystemUserNode.SetAttribute(c_sAttrib_Favorite, Convert.ToString(sysUser.IsFavorite));

                    XmlNode AppendedChild = nodeSystemUsersNode.AppendChild(nodeSystemUserNode);
                }
                XmlNode nodeAppendedChild = nodeUserNode.AppendChild(nodeSystemUsersNode);
            }

            if (null != sysUserData.SystemExtensions)
            {
                if (sysUserData.SystemExtensions.Count > 0)
                {
                    XmlNode nodeSystemExtensionsNode = doc.CreateElement(c_sSystemExtensionsNode);
                    foreach (SystemExt sysUserExtension in sysUserData.SystemExtensions)
                    {
                        nodeSystemExtensionNode = doc.CreateElement(c_sSystemExtensionNode);
                        nodeSystemExtensionNode.SetAttribute(c_sAttrib_Extension, sysUserExtension.Extension);
                        nodeSystemExtensionNode.SetAttribute(c_sAttrib_Favorite, Convert.ToString(sysUserExtension.IsFavorite));

                        nodeSystemExtensionsNode.AppendChild(nodeSystemExtensionNode);
                    }
                    XmlNode nodeAppendedChild = nodeUserNode.AppendChild(nodeSystemExtensionsNode);
                }
            }

            if (null != sysUserData.PersonalContacts)
            {
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                // The empty prefix and namespace mapping stops XmlSerializer from adding its
                // default xsi and xsd namespace declarations to the element.
                namespaces.Add("", "");

                string sPersonalContacts;
                using (StringWriter writer = new StringWriter())
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                    {
                        m_PersonalContactSerializer.Serialize(xmlWriter, sysUserData.PersonalContacts, namespaces);
                    }
                    sPersonalContacts = writer.ToString();

                    XmlDocument xPersonalContacts = new XmlDocument();
                    xPersonalContacts.LoadXml(sPersonalContacts);
                    XmlNode nodeXmlPersonalContacts = doc.ImportNode(xPersonalContacts.DocumentElement, true);
                    XmlNode nodeAppendedChild = nodeUserNode.AppendChild(nodeXmlPersonalContacts);
                }
            }
        }
        /// <summary>
        /// Handle saving of the window layout node
        /// </summary>
        private XmlNode SaveWindowLayout(XmlDocument doc)
        {
            XmlNode nodeWindowLayout;
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");

            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                {
                    m_WindowLayoutSerializer.Serialize(xmlWriter, WindowLayout, namespaces);
                }

                string sWindowLayout = writer.ToString();

                XmlDocument docWindowLayout = new XmlDocument();
                docWindowLayout.LoadXml(sWindowLayout);

                nodeWindowLayout = doc.ImportNode(docWindowLayout.DocumentElement, true);
            }

            XmlElement nodeDisplay = doc.CreateElement(c_sDisplayNode);
            nodeDisplay.InnerText = DisplayLayout;
            XmlNode AppendedChild = nodeWindowLayout.AppendChild(nodeDisplay);

            if (ToolPrefs != null)
            {
                if (ToolPrefs.Length > 0)
                {
                    XmlNode nodeTools = SaveToolPrefs(doc);
                    nodeWindowLayout.AppendChild(nodeTools);
                }
            }

            return nodeWindowLayout;
        }

        /// <summary>
        /// Handle saving of Xlite-related Dev node
        /// </summary>
        private XmlNode SaveDevData(XmlDocument doc)
        {
            XmlNode nodeDev;
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");

            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                {
                    m_DevDataSerializer.Serialize(xmlWriter, mDevData, namespaces);
                }

                string sDev = writer.ToString();

                XmlDocument docDev = new XmlDocument();
                docDev.LoadXml(sDev);

                nodeDev = doc.ImportNode(docDev.DocumentElement, true);
            }
            if (nodeDev.ChildNodes.Count == 0)
                return null;
            return nodeDev;
        }

        /// <summary>
        /// Handle saving of miscellaneous shared prefs data node
        /// </summary>
        private XmlNode SaveSharedPrefsData(XmlDocument doc)
        {
            XmlNode nodeSharedPrefs;
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");

            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                {
                    m_SharedPrefsDataSerializer.Serialize(xmlWriter, mSharedPrefsData, namespaces);
                }

                string sSharedPrefsData = writer.ToString();

                XmlDocument docSharedPrefs = new XmlDocument();
                docSharedPrefs.LoadXml(sSharedPrefsData);

                nodeSharedPrefs = doc.ImportNode(docSharedPrefs.DocumentElement, true);
            }
            if (nodeSharedPrefs.ChildNodes.Count == 0)
                return null;
            return nodeSharedPrefs;
        }

        /// <summary>
        /// Handle saving of the visible tools node
        /// </summary>
        private XmlNode SaveToolPrefs(XmlDocument doc)
        {
            XmlNode nodeTools = null;
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");

            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                {
                    m_ToolPrefSerializer.Serialize(xmlWriter, ToolPrefs, namespaces);
                }

                string sTools = writer.ToString();

                XmlDocument docTools = new XmlDocument();
                docTools.LoadXml(sTools);

                nodeTools = doc.ImportNode(docTools.DocumentElement, true);
            }

            return nodeTools;
        }

        #endregion
        #endregion


        /// <summary>
        /// Cause components to be notified
        /// </summary>
        public void Distribute()
        {

            this.Distribute_p();

        }

        /// <summary>
        /// Handlers run while m_ReadLock is held, so a load or save on another thread waits until
        /// every handler returns. The display event always fires before the license event.
        /// </summary>
        private void Distribute_p()
        {
            lock (this.m_ReadLock)
            {
                //DO NOT CHANGE THE ORDER OF THESE EVENTS
                if (null != DisplayNodeUpdate)
                {
                    string sPlaceHolder = null;
                    DisplayNodeUpdate(this, sPlaceHolder);
                }

                if (null != LicenseUpdate)
                {
                    string sPlaceHolder = null;
                    LicenseUpdate(this, sPlaceHolder);
                }
            }
        }

        /// <summary>
        /// Removes the main file and its backup, ignoring any deletion error. The temporary file
        /// and the in-memory settings are left unchanged.
        /// </summary>
        internal void DeleteConfigFiles()
        {
            // -- remove the current file and its backup
            if (File.Exists(ConfigFileFullPath))
            {
                try
                {
                    File.Delete(ConfigFileFullPath);
                }
                catch (Exception) { }
            }

            string backupFile = GetBackupFileName();
            if (File.Exists(backupFile))
            {
                try
                {
                    File.Delete(backupFile);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Stores or replaces the entry under the caller's key, with the claim key derived from the
        /// license. It then rewrites the claims attribute and saves the whole file, without taking
        /// m_WriteLock. A null license gives claim key "-" with a null ID and password.
        /// </summary>
        internal void AddSoftphoneClaim(string licensesKey, ServerLicense license)
        {
            string licenseKey = CreateLicenseKey(license);
            string claimId = license?.Claim?.ID;
            string claimPassword = license?.Claim?.Password;
            Claim claim = new Claim(claimId, claimPassword);
            SoftphoneClaimEntry item = new SoftphoneClaimEntry(licenseKey, claim);
            m_SoftphoneClaimsDictionary[licensesKey] = item;

            CreateAndSaveSoftphoneClaims();
        }

        /// <summary>
        /// Joins entries with ';' and fields with '|' as key|claimKey|ID|Password. Null fields
        /// become empty because Concat treats null as empty. Example: "H1", "K-3", "7", "p" gives
        /// "H1|K-3|7|p". No value may contain ';' or '|', because ParseSoftphoneClaims splits on
        /// them.
        /// </summary>
        private void CreateAndSaveSoftphoneClaims()
        {
            string substrings = "";
            foreach (string licensesKey in m_SoftphoneClaimsDictionary.Keys)
            {
                if (!string.IsNullOrEmpty(substrings))
                {
                    substrings += ";";
                }

                SoftphoneClaimEntry softphoneClaim = m_SoftphoneClaimsDictionary[licensesKey];
                substrings = string.Concat(new string[]
                {
                    substrings,
                    licensesKey,
                    "|",
                    softphoneClaim?.claimKey,
                    "|",
                    softphoneClaim?.claim?.ID,
                    "|",
                    softphoneClaim?.claim?.Password
                });
            }

            SoftphoneClaims = substrings;
            bool bResultOfSave = SaveConfigFile();
        }

        /// <summary>
        /// Reads the serialized softphone claims back into the claims dictionary.
        /// </summary>
        /// <param name="softphoneClaims"></param>
        private void ParseSoftphoneClaims(string softphoneClaims)
        {
            if (string.IsNullOrEmpty(softphoneClaims))
                return;

            string[] pairs = softphoneClaims.Split(';');

            for (int i = 0; i < pairs.Length; i++)
            {
                string pair = pairs[i];

                if (string.IsNullOrEmpty(pair))
                    continue;

                string[] parts = pair.Split('|');

                if (parts.Length < 4 || string.IsNullOrEmpty(parts[0]))
                    continue;

                if (string.IsNullOrEmpty(parts[1]) || string.IsNullOrEmpty(parts[2]))
                    continue;

                Claim claim = new Claim(parts[2], parts[3]);
                SoftphoneClaimEntry item = new SoftphoneClaimEntry(parts[1], claim);

                m_SoftphoneClaimsDictionary[parts[0]] = item;
            }
        }

        /// <summary>
        /// Returns null for a null, empty or unknown handset. Otherwise it returns the stored Claim
        /// object, so later changes made by RefreshSoftphoneClaims show up in it.
        /// </summary>
        public Claim getSoftphoneClaim(String handset)
        {
            if (String.IsNullOrEmpty(handset))
                return null;

            if (!m_SoftphoneClaimsDictionary.ContainsKey(handset))
                return null;

            return m_SoftphoneClaimsDictionary[handset].claim;
        }

        /// <summary>
        /// Keys are copied first so entries can be removed while looping. For each entry, the first
        /// license whose derived key equals the entry's claim key decides the outcome. No claim ID
        /// removes the entry, the same ID keeps it, and a different ID clears the stored password
        /// but keeps the old ID. Example: stored ID "7" against license ID "8" sets the password to
        /// null and saves.
        /// </summary>
        internal void RefreshSoftphoneClaims(List<ServerLicense> licenses, string handsetSerialNumber)
        {
            List<string> keysToTest = new List<string>(m_SoftphoneClaimsDictionary.Keys);
            bool claimsUpdated = false;

            foreach (string key in keysToTest)
            {
                SoftphoneClaimEntry localClaim = m_SoftphoneClaimsDictionary[key];
                foreach (ServerLicense license in licenses)
                {
                    string newLicenseKey = CreateLicenseKey(license);
                    if (String.Equals(localClaim.claimKey, newLicenseKey))
                    {
                        string newClaimId = license?.Claim?.ID.ToString();
                        if (String.IsNullOrEmpty(newClaimId))
                        {
                            //If the license doesn't have a claim ID then we should remove the old data...
                            m_SoftphoneClaimsDictionary.Remove(key);
                            claimsUpdated = true;
                            break;
                        }

                        string oldClaimId = localClaim?.claim?.ID?.ToString();
                        if (String.Equals(newClaimId, oldClaimId))
                        {
                            //Claim is the same, we don't need to do anything
                            break;
                        }

                        // An already cleared password is not cleared again, so no save is
                        // triggered for it.
                        if (localClaim.claim.Password == null)
                            break;

                        localClaim.claim.Password = null;
                        claimsUpdated = true;
                        break;
                    }
                }
            }

            // only modify the file when things change...
            if (claimsUpdated)
            {
                CreateAndSaveSoftphoneClaims();
            }
        }

        /// <summary>
        /// Formats the license key and slot as "key-slot", where a null prints as empty. Example:
        /// key "K" with slot 3 gives "K-3", and a null license gives "-".
        /// </summary>
        private static string CreateLicenseKey(ServerLicense license)
        {
            string licenseKey = (license != null) ? license.LicenseKey : null;
            int? licenseSlot = (license != null) ? new int?(license.LicenseSlot) : null;
            return string.Format("{0}-{1}", licenseKey, licenseSlot);
        }

        /// <summary>
        /// The users, extensions and personal contacts that are stored for a system user.
        /// </summary>
        private class SystemUserData
        {
            private List<User> m_Users;
            private List<SystemExt> m_SystemExtensions;
            private PersonalContacts m_PersonalContacts;

            internal SystemUserData() : this(new List<ConfigContact>())
            {
            }

            internal SystemUserData(List<ConfigContact> contacts)
            {
                Users = new List<User>();
                SystemExtensions = new List<SystemExt>();
                this.PersonalContacts = new PersonalContacts(contacts);
            }

            internal SystemUserData(List<User> users, List<SystemExt> systemExtensions) : this(users, systemExtensions, new PersonalContacts())
            {
            }

            internal SystemUserData(List<User> users, List<SystemExt> systemExtensions, PersonalContacts personalContacts)
            {
                Users = users;
                SystemExtensions = systemExtensions;
                this.PersonalContacts = personalContacts;
            }

            internal List<User> Users
            {
                get { return m_Users; }
                set { m_Users = value; }
            }

            internal List<SystemExt> SystemExtensions
            {
                get { return m_SystemExtensions; }
                set { m_SystemExtensions = value; }
            }

            internal PersonalContacts PersonalContacts
            {
                get { return m_PersonalContacts; }
                set { m_PersonalContacts = value; }
            }
        }

        /// <summary>
        /// A softphone claim and the license key it belongs to.
        /// </summary>
        private class SoftphoneClaimEntry
        {
            public string claimKey;
            public Claim claim;

            public SoftphoneClaimEntry(string claimKey, Claim claim)
            {
                this.claimKey = claimKey;
                this.claim = claim;
            }
        }

        /// <summary>
        /// The steps of saving the configuration file, used to report where a save failed.
        /// </summary>
        private enum SaveStep
        {
            Prepare = 1,
            WriteTemp = 2,
            Validate = 3,
            BackupOld = 4,
            ReplaceCurrent = 5,
            Complete = 6,
        }
    }
}
