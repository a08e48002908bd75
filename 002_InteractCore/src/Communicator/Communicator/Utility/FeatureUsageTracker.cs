/*
 * Counts how often named features are used, or keeps the highest value seen for each, and passes
 * the totals to a FeatureUsageCommunicator once FeatureUsageData.Period days have passed since the
 * last report. One shared instance keeps the data in memory and stores it through the communicator
 * after each change. StartLogging supplies that communicator, merges the stored starting usage and
 * starts a five-minute timer. The timer, each logging call and the start call all run
 * ShouldOutputUsageData, which reports and resets the data when it is due.
 */
using Fensatix.Utility;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Fensatix.Interact.Utility
{
    public class FeatureUsageTracker
    {
        // 5 minutes
        private const int ONCE_PER_TIMER = 5 * 60 * 1000;

        private FeatureUsageCommunicator _usageCommunicator;
        private readonly ThreadingTimerWrapper _outputTimer;
        private readonly FeatureUsageData _usageData = new FeatureUsageData();
        /// <summary>
        /// One pending one-shot timer per feature name, so a name can have only one delayed log
        /// waiting at a time.
        /// </summary>
        private readonly Dictionary<string, ThreadingTimerWrapper> _delayedFeatureTimers = new Dictionary<string, ThreadingTimerWrapper>();
        private readonly object _delayedFeatureTimerLock = new object();
        private readonly object _usageDataLock = new object();

        protected FeatureUsageTracker()
        {
            // The timer is created stopped (both times Infinite) and only begins ticking when
            // StartTimer runs.
            _outputTimer = new ThreadingTimerWrapper(TimerTick, null, Timeout.Infinite, Timeout.Infinite, nameof(FeatureUsageTracker));
            _usageData.InitUsage();
        }

        private static readonly FeatureUsageTracker _instance = new FeatureUsageTracker();

        public static FeatureUsageTracker Instance => _instance;

        /// <summary>
        /// Whole days since 1 January 2000 UTC. It is virtual so a subclass can supply its own day
        /// count.
        /// </summary>
        protected virtual int DayNum => (int)(DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalDays;

        public void StartLogging(FeatureUsageCommunicator communicator)
        {
            _usageCommunicator = communicator;
            // The starting usage is checked before merging, so counts that are already due are
            // reported and reset rather than carried into the current period.
            var startingUsage = communicator.GetStartingUsage();
            var outputNow = ShouldOutputUsageData(startingUsage);
            _usageData.UpdateFrom(startingUsage);
            _usageCommunicator.StoreUsage(_usageData);
            StartTimer();
        }

        public void StopLogging() => _outputTimer.Dispose();

        protected virtual void StartTimer() => _outputTimer.Change(ONCE_PER_TIMER, ONCE_PER_TIMER);

        protected void TimerTick(object state)
        {
            lock (_usageDataLock)
            {
                if (ShouldOutputUsageData(_usageData))
                {
                    _usageCommunicator.StoreUsage(_usageData);
                }
            }
        }

        public void LogFeatureUse(string featureName)
        {
            if (string.IsNullOrEmpty(featureName))
            {
                return;
            }

            lock (_usageDataLock)
            {
                // Any report that is due is made before counting, so this use falls into the new
                // period. Until StartLogging supplies a communicator, counts stay in memory only.
                var outputNow = ShouldOutputUsageData(_usageData);
                _usageData.Usage.TryGetValue(featureName, out var existingCount);
                _usageData.Usage[featureName] = existingCount + 1;
                _usageCommunicator?.StoreUsage(_usageData);
            }
        }

        public void LogFeatureMaxValue(string featureName, int value)
        {
            if (string.IsNullOrEmpty(featureName))
            {
                return;
            }

            lock (_usageDataLock)
            {
                var outputNow = ShouldOutputUsageData(_usageData);
                _usageData.Usage.TryGetValue(featureName, out var previous);
                // A missing key reads as 0, so for a new name a value of -3 is stored as Max(0,
                // -3) = 0.
                _usageData.Usage[featureName] = Math.Max(previous, value);
                _usageCommunicator?.StoreUsage(_usageData);
            }
        }

        public void LogFeatureDelayed(string featureName, Func<bool> shouldLog, int delay)
        {
            lock (_delayedFeatureTimerLock)
            {
                if (_delayedFeatureTimers.ContainsKey(featureName))
                {
                    return;
                }

                _delayedFeatureTimers.Add(featureName, new ThreadingTimerWrapper(delegate
                {
                    // shouldLog runs when the timer fires, after delay milliseconds, not when the
                    // call is made.
                    if (shouldLog())
                    {
                        LogFeatureUse(featureName);
                    }

                    lock (_delayedFeatureTimerLock)
                    {
                        // Disposing and removing the entry lets the same name be scheduled again.
                        _delayedFeatureTimers[featureName].Dispose();
                        _delayedFeatureTimers.Remove(featureName);
                    }
                }, null, delay, Timeout.Infinite, nameof(FeatureUsageTracker)));
            }
        }

        private bool ShouldOutputUsageData(FeatureUsageData usageDataToCheck)
        {
            // Example: if LastReportDayNum is 100, reporting happens on the first check where
            // DayNum reaches 100 + Period.
            var shouldOutput = ((DayNum - usageDataToCheck.LastReportDayNum) >= FeatureUsageData.Period);

            if (shouldOutput)
            {
                Trace.Instance.TraceInformation("Logging feature usage statistics:", new object[0]);
                foreach (var pair in usageDataToCheck.Usage)
                {
                    Trace.Instance.TraceVerbose($"{pair.Key} Count={pair.Value}");
                    _usageCommunicator?.LogFeatureUsage(pair.Key, pair.Value);
                }
                // Reporting resets the data it was given, so every caller sees the reset counts
                // and the new report day.
                usageDataToCheck.InitUsage();
                usageDataToCheck.LastReportDayNum = DayNum;
            }
            return shouldOutput;
        }
    }
}
