/*
 * Persists the tracker's usage snapshot as XML in the logs directory and forwards counts to an
 * analytics object. StoreUsage only swaps in the latest data under a lock and triggers a
 * background thread, set with a 60,000 ms pause between executions. That thread writes the file
 * under the same lock, and GetStartingUsage reads it back at startup.
 */
using Fensatix.Analytics;
using Fensatix.Interact.Threading;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace App
{
    internal class FileFeatureUsageCommunicator : FeatureUsageCommunicator
    {
        private readonly FeatureUsageAnalytics _analytics;
        private readonly SingleMindedTriggeredExecutionThread _storageThread;
        private readonly string _storageFilePath = Path.Combine(ApplicationHelper.LogsDirectoryPath, "feature_usage.xml");
        private readonly object _lockObject = new object();
        private FeatureUsageData _usageData;

        public FileFeatureUsageCommunicator()
        {
            _analytics = AnalyticsFactory.CreateFeatureUsageAnalytics();
            _storageThread = new SingleMindedTriggeredExecutionThread(UpdateUsageDataStorage, nameof(FeatureUsageCommunicator))
            {
                PauseBetweenExecutions = 60 * 1000
            };
        }

        public FeatureUsageData GetStartingUsage()
        {
            try
            {
                // OpenOrCreate makes an empty file on the first run, and deserializing it throws.
                // The catch then returns fresh data with empty counts and LastReportDayNum 0.
                using (var usageDataFile = new FileStream(_storageFilePath, FileMode.OpenOrCreate))
                {
                    var serializer = new XmlSerializer(typeof(FeatureUsageData));
                    return (FeatureUsageData)serializer.Deserialize(XmlReader.Create(usageDataFile));
                }
            }
            catch (Exception ex)
            {
                Trace.Instance.TraceError(ex);
                var ret = new FeatureUsageData();
                ret.InitUsage();
                return ret;
            }
        }

        public void StoreUsage(FeatureUsageData data)
        {
            lock (_lockObject)
            {
                // Only the reference is kept, so the write serializes whatever the object holds
                // when the storage thread runs.
                _usageData = data;
            }

            _storageThread.TriggerExecution();
        }

        private void UpdateUsageDataStorage()
        {
            lock (_lockObject)
            {
                try
                {
                    // OpenOrCreate keeps the old contents, so without the truncation a shorter
                    // document would leave the tail of a longer earlier one.
                    using (var usageDataFile = new FileStream(_storageFilePath, FileMode.OpenOrCreate))
                    {
                        var serializer = new XmlSerializer(typeof(FeatureUsageData));
                        serializer.Serialize(XmlWriter.Create(usageDataFile), _usageData);
                        TruncateRestOfFile(usageDataFile);
                    }
                }
                catch (Exception ex)
                {
                    Trace.Instance.TraceError(ex);
                }
            }
        }

        private static void TruncateRestOfFile(FileStream file)
        {
            // Cuts the file at the stream's current position, which is just past the newly
            // serialized XML.
            file.SetLength(file.Position);
        }

        public void LogFeatureUsage(string featureName, int count)
        {
            _analytics.LogFeatureUsage(featureName, count);
        }

        public void Dispose()
        {
            _storageThread.Dispose();
        }
    }
}
