using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Utility
{
    /// <summary>
    /// Keeps the feature usage counters between runs and reports them.
    /// </summary>
    public interface FeatureUsageCommunicator : IDisposable
    {
        FeatureUsageData GetStartingUsage();

        void StoreUsage(FeatureUsageData data);

        void LogFeatureUsage(string featureName, int count);
    }

    /// <summary>
    /// Names of the application checks counted by the feature usage tracker.
    /// </summary>
    public static class ApplicationCheckNames
    {
        public const string InteractLaunched = "InteractLaunched";
        public const string Usage = "Usage";
        public const string UsageUpdated = "UsageUpdated";
        public const string UserPrefOpen = "UserPrefOpen";
    }

    /// <summary>
    /// Category of a reported user interface event.
    /// </summary>
    public enum AnalyticsReportCategory
    {
        UXForm,
        UXMenu,
        UXButton
    }

    /// <summary>
    /// User interface events counted by the feature usage tracker.
    /// </summary>
    public enum UiEvent
    {
        DevicesOpen,
        LogonFormDontAskAgainDecision,
        UpdateUrlComplete
    }

    public static class FeatureUsageTrackerExtensions
    {
        /// <summary>
        /// Counts a user interface event as the feature "category.event".
        /// </summary>
        public static void LogFeatureUse(this FeatureUsageTracker tracker, AnalyticsReportCategory category, UiEvent uiEvent)
        {
            tracker.LogFeatureUse(category + "." + uiEvent);
        }

        /// <summary>
        /// Counts a use of the feature when <paramref name="isInUse"/> says it is in use.
        /// </summary>
        public static void TrackFeatureUse(this FeatureUsageTracker tracker, string featureName, Func<bool> isInUse)
        {
            if (isInUse())
            {
                tracker.LogFeatureUse(featureName);
            }
        }
    }
}
