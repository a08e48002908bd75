namespace IPCInterface
{
    using System;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// A static class that reads what the Interact Sync installation leaves in the registry for the other Interact programs.
    /// </summary>
    public static class IPCHelper
    {
        /// <summary>A delegate that will be set to allow more detailed diagnostic logging.</summary>
        public static Action<string> MessageLogger;

        /// <summary>Registry key where Interact Sync keeps its installation details.</summary>
        const string SyncRegistryKeyName = @"HKEY_CURRENT_USER\Software\Fensatix\Interact Sync";

        const string SyncInstallRevisionParameterName = "SyncInstallRevision";

        const string SyncFeatureSetRevisionParameterName = "SyncFeatureSetRevision";

        const string ChromeExtensionReleaseParameterName = "ChromeExtensionRelease";

        const string OutlookAccessPathParameterName = "OutlookAccessPath";

        /// <summary>The kinds of change made to an Outlook appointment.</summary>
        public enum OutlookAppointmentChangeType
        {
            Added,
            Changed,
            Removed
        }

        /// <summary>Gets the revision of the installed Interact Sync, or 0 when it is not installed.</summary>
        public static uint GetSyncInstallRevision() => GetRevision(SyncInstallRevisionParameterName);

        /// <summary>Gets the feature set revision of the latest portal update installed for Interact Sync, or 0.</summary>
        public static uint GetLatestPortalUpdateSyncFeatureSetRevision() => GetRevision(SyncFeatureSetRevisionParameterName);

        /// <summary>Gets the release channel of the installed Chrome extension (e.g. PRODUCTION), or an empty string.</summary>
        public static string GetChromeExtensionRelease() => GetString(ChromeExtensionReleaseParameterName) ?? string.Empty;

        /// <summary>Gets the directory that holds the installed OutlookAccess library, or null when there is none.</summary>
        public static string GetOutlookAccessPath()
        {
            var path = GetString(OutlookAccessPathParameterName);
            return !string.IsNullOrEmpty(path) && Directory.Exists(path) ? path : null;
        }

        static uint GetRevision(string parameterName)
        {
            uint revision;
            return uint.TryParse(GetString(parameterName), out revision) ? revision : 0;
        }

        static string GetString(string parameterName)
        {
            try
            {
                var value = Registry.GetValue(SyncRegistryKeyName, parameterName, null);
                MessageLogger?.Invoke("Registry value " + parameterName + ": " + (value ?? "(none)"));
                return value == null ? null : Convert.ToString(value);
            }
            catch (Exception ex)
            {
                MessageLogger?.Invoke("Could not read registry value " + parameterName + ": " + ex.Message);
                return null;
            }
        }
    }
}
