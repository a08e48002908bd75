using System;
using System.Globalization;
using Fensatix.Utility;

namespace Fensatix.Analytics
{
    /// <summary>
    /// Tells the analytics whether the user allows usage data to be collected.
    /// </summary>
    public interface AnalyticsEnablementCommunicator
    {
        bool Enabled { get; }
    }

    /// <summary>
    /// Features whose use is counted by the feature usage tracker.
    /// </summary>
    public static class Feature
    {
        public const string FensatixBuddy = "FensatixBuddy";
    }

    /// <summary>
    /// Statistics recorded for a feature (the highest value seen is kept).
    /// </summary>
    public static class FeatureStat
    {
        public const int ContactImageReceived = 1;
    }

    /// <summary>
    /// Creates the analytics of each area.  Nothing is recorded until collection is enabled.
    /// </summary>
    public static class AnalyticsFactory
    {
        private static AnalyticsEnablementCommunicator enablement;

        /// <summary>
        /// Source of the user's consent; without one no data is recorded.
        /// </summary>
        public static AnalyticsEnablementCommunicator Enablement
        {
            get { return enablement; }
            set { enablement = value; }
        }

        internal static bool Enabled
        {
            get { return enablement != null && enablement.Enabled; }
        }

        public static PhoneSystemAnalytics CreatePhoneSystemAnalytics()
        {
            return new PhoneSystemAnalytics();
        }

        public static FeatureUsageAnalytics CreateFeatureUsageAnalytics()
        {
            return new FeatureUsageAnalytics();
        }

        public static OutlookAnalytics CreateOutlookAnalytics()
        {
            return new OutlookAnalytics();
        }

        public static StartupAnalytics CreateStartupAnalytics()
        {
            return new StartupAnalytics();
        }
    }

    /// <summary>
    /// Records analytics events of one category in the application log.
    /// </summary>
    public abstract class AnalyticsRecorder
    {
        private readonly string category;

        protected AnalyticsRecorder(string category)
        {
            this.category = category;
        }

        protected void LogEvent(string action, string label, long? value = null)
        {
            if (!AnalyticsFactory.Enabled)
            {
                return;
            }

            string text = value.HasValue
                ? string.Format(CultureInfo.InvariantCulture, "Analytics: {0}/{1} '{2}' = {3}", category, action, label, value.Value)
                : string.Format(CultureInfo.InvariantCulture, "Analytics: {0}/{1} '{2}'", category, action, label);
            Trace.Instance.TraceInformation(text);
        }
    }

    public class PhoneSystemAnalytics : AnalyticsRecorder
    {
        public PhoneSystemAnalytics() : base("PhoneSystem") { }

        public void LogUsedPfkCount(int count) => LogEvent("UsedPfkCount", "Pfk", count);

        public void LogPfkType(string pfkType) => LogEvent("PfkType", pfkType);

        public void LogPfkTypeCount(string pfkType, int count) => LogEvent("PfkTypeCount", pfkType, count);

        public void LogActiveAudioDevice(string deviceKind, string deviceName) => LogEvent("ActiveAudioDevice_" + deviceKind, deviceName);

        public void LogKnownAudioDevice(string deviceKind, string deviceName) => LogEvent("KnownAudioDevice_" + deviceKind, deviceName);

        public void LogServerVersion(string version) => LogEvent("ServerVersion", version);

        public void LogPhoneModel(string model) => LogEvent("PhoneModel", model);

        public void LogBluetoothConnected(string deviceName) => LogEvent("BluetoothConnected", deviceName);
    }

    public class FeatureUsageAnalytics : AnalyticsRecorder
    {
        public FeatureUsageAnalytics() : base("FeatureUsage") { }

        public void LogFeatureUsage(string featureName, int count) => LogEvent("Used", featureName, count);
    }

    public class OutlookAnalytics : AnalyticsRecorder
    {
        public OutlookAnalytics() : base("Outlook") { }

        public void LogOutlookVersion(string version) => LogEvent("Version", version);
    }

    public class StartupAnalytics : AnalyticsRecorder
    {
        public StartupAnalytics() : base("Startup") { }

        /// <summary>
        /// Start of an installation the user updates himself.
        /// </summary>
        public void LogEndUserStartup(bool hasToolLicenses) => LogEvent("EndUser", hasToolLicenses ? "ToolLicenses" : "NoToolLicenses");

        /// <summary>
        /// Start of an installation that is updated by the administrator.
        /// </summary>
        public void LogEnterpriseStartup(bool hasToolLicenses) => LogEvent("Enterprise", hasToolLicenses ? "ToolLicenses" : "NoToolLicenses");
    }
}
