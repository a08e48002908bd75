/*
 * Builds the settings objects behind the Pro configuration tabs from one ProConfigurationExpert
 * and hands them out as tab descriptors. The constructor first fills each settings object's
 * initial values through static Invoke helpers that read the expert. It then attaches the expert's
 * config elements and, when a contacts manager exists, the contact source and import/export hooks.
 * GetTabs pairs these prebuilt objects with tab descriptors, adding the sync tab only when a
 * static flag is true, so every call returns new descriptors that share the same settings
 * instances.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;
namespace Fensatix.Interact.UI {
    using Fensatix.Interact.Data;
    using Singletons;
    public class ProConfigTabProvider : IConfigurationTabProvider {
        /// <summary>
        /// Each settings field is created once in the constructor and reused by every GetTabs call.
        /// </summary>
        private readonly ProNotificationSettings notificationSettings;
        private readonly SyncSettings syncSettings;
        private readonly RecordingSettings recordingSettings;
        private readonly ThirdpartySettings thirdpartySettings;
        private readonly ProContactSettings contactSettings;
        private readonly DisplaySettings displaySettings;
        private readonly KeyboardAndMouseSettings keyboardAndMouseSettings;
        private readonly SupportSettings supportSettings;
        public ProConfigTabProvider(ProConfigurationExpert configExpert) {
            // notificationSettings and displaySettings are both constructed from the result of
            // InstanceHolder0237 for the same expert.
            notificationSettings = new ProNotificationSettings(InstanceHolder0237.Invoke(configExpert))
            {
                LightBehavior = SingletonHolder0162.Invoke(configExpert)
            };
            syncSettings = new SyncSettings()
            {
                PopOnStartup = SingletonHolder0865.Invoke(configExpert),
                Enabled = InstanceHolder0434.Invoke(configExpert)
            };
            recordingSettings = new RecordingSettings()
            {
                Enable = SingletonHolder111.Invoke(configExpert)
            };
            thirdpartySettings = new ThirdpartySettings()
            {
                PopOnInboundCall = Sentinel0862.Invoke(configExpert),
                DialFormat = Sentinel096.Invoke(configExpert)
            };
            contactSettings = new ProContactSettings()
            {
                NumericSearch = InstanceHolder0467.Invoke(configExpert),
                SortDirectoryContacts = NotificationHub.Invoke(configExpert),
                StyleIncludeSkypeIndicator = ContactConfigTertiarySource.Invoke(configExpert),
                StyleIncludeHereIndicator = InstanceHolder1217.Invoke(configExpert),
                StyleDarkOutsideScheduleHours = Sentinel090.Invoke(Parapet.Get(), Fensatix.Interact.Server.ServerFeature.ScheduleHours)
            };
            displaySettings = new DisplaySettings(InstanceHolder0237.Invoke(configExpert));
            keyboardAndMouseSettings = new KeyboardAndMouseSettings()
            {
                SendTextWhileRinging = InstanceHolder0714.Invoke(configExpert)
            };
            supportSettings = new SupportSettings()
            {
                EnableScreensaverDll = SelfHolder072.Invoke(configExpert)
            };
            // Config elements are assigned only after all the object initializers have run, so
            // each initial value above is set before its settings object gets its element.
            notificationSettings.ConfigElement = configExpert.NotificationElement;
            thirdpartySettings.PhoneConfig = configExpert.PhoneConfig;
            thirdpartySettings.ConfigElement = configExpert.ThirdpartyElement;
            supportSettings.ConfigElement = configExpert.SupportElement;
            contactSettings.ConfigElement = configExpert.ContactsElement;
            // the source accounts and the import/export of the logged-on user's contacts
            Fensatix.Interact.Data.Contacts.ContactsMgr contacts = Main.Instance?.ContactsManager;
            // Main.Instance may be null, which makes contacts null through the ?. operator. In
            // that case SourceAccountProvider, ImporterExporter and UseContacts2 are left unset on
            // contactSettings.
            if (contacts != null)
            {
                contactSettings.SourceAccountProvider = contacts.SourceAccountProvider;
                // The contacts manager itself serves as the importer/exporter.
                contactSettings.ImporterExporter = contacts;
                contactSettings.UseContacts2 = contacts.AllowServerContacts;
            }
            keyboardAndMouseSettings.ConfigElement = configExpert.KeyboardAndMouseElement;
            recordingSettings.ConfigElement = configExpert.RecordingElement;
        }
        public IEnumerable<ConfigurationTabInfo> GetTabs() {
            // Each call builds a fresh list, and the order of the Add calls is the order of the
            // returned sequence.
            List<ConfigurationTabInfo> a = new List<ConfigurationTabInfo>();
            a.Add(new ConfigurationTabInfo(SingletonHolder1195.Get(), notificationSettings));
            a.Add(new ConfigurationTabInfo(HibiscusMarker.Get(), contactSettings));
            a.Add(new ConfigurationTabInfo(InstanceHolder1234.Get(), displaySettings));
            a.Add(new ConfigurationTabInfo(StaticHolder0652.Get(), thirdpartySettings));
            // Sync is the only conditional tab: when ColorPalette.Get() is false, syncSettings is
            // still built in the constructor but is never returned.
            if (Singletons.ColorPalette.Get()) {
                a.Add(new ConfigurationTabInfo(Island.Get(), syncSettings));
            }
            a.Add(new ConfigurationTabInfo(Sentinel0642.Get(), keyboardAndMouseSettings));
            a.Add(new ConfigurationTabInfo(SelfHolder041.Get(), recordingSettings));
            // The support tab is always added last, after the recording tab.
            a.Add(new ConfigurationTabInfo(SupportTabDescriptor.Get(), supportSettings));
            return a;
        }
    }
}
