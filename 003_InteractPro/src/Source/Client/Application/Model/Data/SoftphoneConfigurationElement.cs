using System;
using System.Configuration;
using System.Reflection;

using UtilityExtensions;

using IPCInterface;

using Fensatix.Interact.Server;
using static Fensatix.Interact.Data.Configuration;
using Fensatix.Interact.Validation;

using Microsoft.Lync.Model;

namespace Fensatix.Interact.Data
{
    #region SoftphoneConfigurationElement

    /// <summary>
    /// Persisted softphone settings. The static members report install state, upgrade need and
    /// whether the feature is enabled by OS and server.
    /// </summary>
    public class SoftphoneConfigurationElement : ConfigurationElement<SoftphoneConfigurationElement, SoftphoneConfigurationElement.SoftphoneConfiguration>
    {
        #region Sub Class Definition

        /// <summary>
        /// container of all of the softphone configuration bits that are persisted
        /// </summary>
        public class SoftphoneConfiguration : ConfigurationElement<SoftphoneConfigurationElement, SoftphoneConfigurationElement.SoftphoneConfiguration>.ICopyableData
        {
            /// <summary>
            /// Empty means the install prompt is shown. Otherwise it holds the LatestVersion string
            /// stored when the user declined (see PromptForInstall).
            /// </summary>
            public string DontPromptForInstallOfThisVersion = string.Empty;

            #region Call State Settings

            /// <summary>
            /// Endpoint we'll dial when calling someone, generally Skype for Business or the desk phone
            /// </summary>
            public ContactEndpointType EndpointToDial;
            /// <summary>
            /// when set, the user should be prompted to choose a device when they try to initiate a call with Lync's SDK
            /// </summary>
            public bool PromptForEndpoint = false;
            /// <summary>
            /// should we set "In a meeting" availability and an appropriate ActivityState while the line is off hook
            /// </summary>
            public bool SoftphoneCallState = false;
            /// <summary>
            /// what should the Availability/ActivitySate be when they initiate a call to an external party
            /// </summary>
            public UserSelectableLyncAvailability ActiveCallAvailability = UserSelectableLyncAvailability.InACall;
            #endregion

            #region Presence Settings

            /// <summary>
            /// should we update the presence state based upon the Fensatix presence state
            /// </summary>
            public bool SoftphonePresence = false;

            /// <summary>
            /// should we initialize the presence state based upon the Fensatix presence state; ignored if SoftphonePresence is false
            /// </summary>
            public bool InitializePresenceFromFensatix = false;

            /// <summary>
            /// should we update the presence state whensoever a call is initiated; has no effect if SoftphonePresence is false
            /// </summary>
            public bool ModifyPresenceWhenInACall = false;
            /// <summary>
            /// what presence state should we apply while the system is in a call; ignored if SoftphonePresence or ModifyPresenceWhenInACall are false
            /// </summary>
            public Presence InACallPresence = Presence.Free;

            /// <summary>
            /// should we update the presence state whensoever inactivity is detected; has no effect if SoftphonePresence is false
            /// </summary>
            public bool ModifyPresenceWhenInactiveAway = false;
            /// <summary>
            /// what presence state should we apply while the user is inactive
            /// </summary>
            public Presence InactiveAwayPresence = Presence.Free;

            /// <summary>
            /// should we update the presence state whensoever the user locks the desktop; has no effect if SoftphonePresence is false
            /// </summary>
            public bool ModifyPresenceWhenLocked = false;
            /// <summary>
            /// what presence state should we apply while the desktop is locked
            /// </summary>
            public Presence LockedPresence = Presence.Free;

            #endregion

            #region DND settings

            /// <summary>
            /// should we update the Fensatix DND state at all
            /// </summary>
            public bool SoftphoneDoNotDisturb = false;
            /// <summary>
            /// should we check the Fensatix DND state when we launch Interact
            /// </summary>
            public bool InitializeDndFromFensatix = false;
            /// <summary>
            /// should we change the Fensatix DND when the user locks the desktop
            /// </summary>
            public bool ModifyDndWhenLocked = false;

            #endregion

            #region Override Settings

            public bool OverrideAtHome;
            public bool OverrideOnBusinessTrip = false;
            public bool OverrideOnVacation = false;

            #endregion

            #region Install Settings

            public bool PromptForInstallWhenLyncDetected = false;

            #endregion
            /// <summary>
            /// Field-by-field copy. A field added to this class must be added here too, or it is
            /// lost whenever the settings are copied.
            /// </summary>
            public SoftphoneConfiguration Copy()
            {
                SoftphoneConfiguration newInstance = new SoftphoneConfiguration();
                newInstance.DontPromptForInstallOfThisVersion = this.DontPromptForInstallOfThisVersion;

                newInstance.EndpointToDial = this.EndpointToDial;
                newInstance.PromptForEndpoint = this.PromptForEndpoint;
                newInstance.SoftphoneCallState = this.SoftphoneCallState;
                newInstance.ActiveCallAvailability = this.ActiveCallAvailability;

                newInstance.SoftphonePresence = this.SoftphonePresence;
                newInstance.InitializePresenceFromFensatix = this.InitializePresenceFromFensatix;
                newInstance.ModifyPresenceWhenInACall = this.ModifyPresenceWhenInACall;
                newInstance.InACallPresence = this.InACallPresence;
                newInstance.ModifyPresenceWhenInactiveAway = this.ModifyPresenceWhenInactiveAway;
                newInstance.InactiveAwayPresence = this.InactiveAwayPresence;
                newInstance.ModifyPresenceWhenLocked = this.ModifyPresenceWhenLocked;
                newInstance.LockedPresence = this.LockedPresence;

                newInstance.SoftphoneDoNotDisturb = this.SoftphoneDoNotDisturb;
                newInstance.InitializeDndFromFensatix = this.InitializeDndFromFensatix;
                newInstance.ModifyDndWhenLocked = this.ModifyDndWhenLocked;
                newInstance.OverrideAtHome = this.OverrideAtHome;
                newInstance.OverrideOnBusinessTrip = this.OverrideOnBusinessTrip;
                newInstance.OverrideOnVacation = this.OverrideOnVacation;

                newInstance.PromptForInstallWhenLyncDetected = this.PromptForInstallWhenLyncDetected;

                return newInstance;
            }
        }

        #endregion

        #region SoftphoneConfigurationElement Members

        private static string installedVersion;

        private SoftphoneConfiguration configData = new SoftphoneConfiguration();

        /// <summary>The settings as they were when the element was made (the settings pages compare with them).</summary>
        private readonly SoftphoneConfiguration initialSettings;

        /// <summary>Windows XP (or older): the softphone does not run there.</summary>
        private static bool IsOperatingOnWindowsXPArchitecture
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                // NT major version below 6 means XP or older, since Vista is 6.0.
                return os.Platform == PlatformID.Win32NT && os.Version.Major < 6;
            }
        }

        /// <summary>The softphone runs on Windows Vista and later.</summary>
        private static bool IsSoftphoneSupportedOnOperatingSystem
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && !IsOperatingOnWindowsXPArchitecture; }
        }

        /// <summary>A setting changed: the element has changes to apply and save.</summary>
        private void IndicateChange()
        {
            MarkDirty();
        }

        /// <summary>
        /// SoftphoneConfiguration is a class, so initialSettings references the same object as
        /// configData rather than a copy. The two differ only after ElementData is replaced through
        /// its setter.
        /// </summary>
        public SoftphoneConfigurationElement()
        {
            //keep our data for easier management in the settings pages, etc
            initialSettings = ElementData;
        }

        protected override sealed SoftphoneConfigurationElement.SoftphoneConfiguration ElementData
        {
            get { return configData; }
            set { configData = value; }
        }

        #region Softphone Installation/Upgrade Members

        public static bool IsSoftphoneInstalled { get { return !String.IsNullOrEmpty(InstalledSoftphoneVersion); } }
        public static void RecheckForInteractSoftphoneInstalledVersion()
        {
            // The caches are cleared only while the install differs from LatestVersion. An
            // up-to-date install keeps its cached version string.
            if (installedDiffersFromLatest)
            {
                //clear our cache in case the user has installed it since the app was last launched
                isEnabledSoftphoneCalculated = null;
                installedVersion = null;
            }
        }
        public static string InstalledSoftphoneVersion
        {
            get
            {
                //IPCHelperSoftphone stuff
                IPCHelperSoftphone.MessageLogger = Fensatix.Utility.Trace.Instance.TraceVerbose;

                // Null means not looked up yet. Any result, empty included, stays cached until
                // RecheckForInteractSoftphoneInstalledVersion clears it.
                if (installedVersion != null)
                    return installedVersion;
                installedVersion = IPCHelperSoftphone.GetInstalledSoftphoneVersion();
                return installedVersion;
            }
        }

        static bool installedDiffersFromLatest
        {
            get
            {
                // On XP this reports no difference, so SoftphoneNeedsUpgrade is false there.
                if (IsOperatingOnWindowsXPArchitecture)
                    return false;
                string current = InstalledSoftphoneVersion;
                // A missing install counts as differing from the latest version.
                if (String.IsNullOrEmpty(current))
                    return true;
                // Compares against this assembly's version, and new Version throws on a string it
                // cannot parse. Missing parts are -1, so "2.1" is not equal to 2.1.0.0.
                return new Version(current) != LatestVersion;
            }
        }

        static string LocalSoftphonePath
        {
            get { return IPCHelperSoftphone.SoftphoneRegistryPath; }
        }

        public static bool IsInstallOutdated { get { return (new Version(LocalSoftphonePath) < new Version(Constants.CURRENT_VERSION_INTERACT_SOFTPHONE)); } }
        public static Version LatestVersion { get { return Assembly.GetExecutingAssembly().GetName().Version; } }

        public bool PromptForInstall
        {
            get
            {
                return String.IsNullOrEmpty(ElementData.DontPromptForInstallOfThisVersion);
            }
            set
            {
                string lastValue = ElementData.DontPromptForInstallOfThisVersion;
                // Declining stores the current LatestVersion string. The getter only tests for
                // empty, so any stored string suppresses the prompt. IndicateChange runs only when
                // the stored string actually changes.
                ElementData.DontPromptForInstallOfThisVersion = value == false ? LatestVersion.ToString() : string.Empty;
                if (lastValue != ElementData.DontPromptForInstallOfThisVersion)
                    IndicateChange();
            }
        }

        public static bool IsSoftphoneUpToDate
        {
            // When not installed, this reports neither up to date nor needing an upgrade.
            get { return IsSoftphoneInstalled ? !installedDiffersFromLatest : false; }
        }

        public static bool SoftphoneNeedsUpgrade { get { return IsSoftphoneInstalled ? installedDiffersFromLatest : false; } }

        #endregion

        #region Softphone Enablement member

        /// <summary>
        /// Requires NT Vista or later plus server support. The server is asked on every read.
        /// </summary>
        public static bool IsSoftphoneEnabled { get { return IsSoftphoneSupportedOnOperatingSystem ? enabled : false; } }

        public static event EventHandler SoftphoneEnabled;

        public static bool IsFeatureSupportedOnServer { get { return Session.Instance.Server.supports(ServerFeature.InteractSoftphone); } }

        private static bool enabled { get { return IsFeatureSupportedOnServer; } }

        public static void CheckAndRaiseSoftphoneEnabled()
        {
            // Raised only when enabled and someone is subscribed. The sender is null because the
            // event is static.
            if (!IsSoftphoneEnabled || SoftphoneConfigurationElement.SoftphoneEnabled == null)
                return;
            SoftphoneConfigurationElement.SoftphoneEnabled(null, EventArgs.Empty);
        }

        public static State DisabledReason
        {
            get
            {
                // The OS is checked before the server, so XP reports INVALID_OS even when the
                // server supports the feature.
                if (IsOperatingOnWindowsXPArchitecture)
                    return State.INVALID_OS;
                return enabled ? State.VALID : State.DISABLED_ON_SERVER;
            }
        }

        static bool? isEnabledSoftphoneCalculated = null;
        public static void RecheckForInteractSoftphoneFeatureEnablement()
        {
            //forget a cached negative result so that it is calculated again
            if (isEnabledSoftphoneCalculated != null && !isEnabledSoftphoneCalculated.Value)
                isEnabledSoftphoneCalculated = null;
        }

        #endregion

        /// <summary>
        /// A fresh element starts with the default settings of SoftphoneConfiguration.
        /// </summary>
        protected override SoftphoneConfigurationElement NewElement()
        {
            return new SoftphoneConfigurationElement();
        }

        #endregion
    }
    #endregion
}
