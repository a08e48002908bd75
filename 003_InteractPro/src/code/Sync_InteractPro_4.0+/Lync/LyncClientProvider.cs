using System;
using System.Threading;
using Fensatix.Interact.Threading;
using Fensatix.Utility;
using Microsoft.Lync.Model;

namespace Fensatix.Interact.Logic.Sync.Adapters
{
    /// <summary>
    /// Service supporting Lync users
    /// </summary>
    public static class LyncClientProvider
    {
        /// <summary>
        /// Private class providing singleton access to the functionality
        /// </summary>
        private class LyncClientWorker
        {
            /// <summary>
            /// Private thread which provides the Lync client
            /// </summary>
            private System.Threading.Thread _UpdateThread;

            /// <summary>
            /// Flag indicating whether the lync client should be updated
            /// </summary>
            private volatile bool _Updating;

            /// <summary>
            /// Flag indicating whether the lync client has been requested
            /// </summary>
            private volatile bool _HasLync;

            /// <summary>
            /// The Lync client instance
            /// </summary>
            private volatile LyncClient _LyncClient;

            public LyncClientWorker()
            {
            }

            /// <summary>
            /// Acquires Lync
            /// </summary>
            private void UpdateThreadMethod()
            {
                ApplicationThreadBase.Instance.Execute(UpdateThreadMethodInternal, "UpdateThreadMethod", true);
            }

            /// <summary>
            /// Loop to provide lync client
            /// </summary>
            private void UpdateThreadMethodInternal()
            {
                while (_Updating)
                {
                    // Check for crashes
                    Fensatix.Interact.Threading.ApplicationThreadBase.Instance.CrashCheck(
                        Fensatix.Interact.Threading.CrashTestLocation.SyncPreUpdate);

                    if (_HasLync)
                    {
                        GetLyncClient();
                    }

                    // Simple delay            
                    Thread.Sleep(kCheckSleepTimeInMs);
                }
            }

            /// <summary>
            /// Retrieves lync client instance
            /// </summary>
            private void GetLyncClient()
            {
                try
                {
                    _LyncClient = LyncClient.GetClient(true);
                }
                catch (System.Exception)
                {
                    _LyncClient = null;
                }
                _HasLync = false;
            }

            /// <summary>
            /// Starts updates to pull Lync client
            /// </summary>
            public void StartPolling()
            {
                // The updater is currently running
                if (_Updating)
                {
                    return;
                }

                // Start updating
                _Updating = true;
                _UpdateThread = new System.Threading.Thread(UpdateThreadMethod);
                _UpdateThread.Start();
            }

            /// <summary>
            /// Stops updates
            /// </summary>
            public void StopPolling()
            {
                // Cannot update
                if (!_Updating)
                {
                    return;
                }

                _Updating = false;
                _UpdateThread.Join();
                _HasLync = false;
            }

            private static double GetNow()
            {
                return (DateTime.UtcNow - DateTime.MinValue).TotalMilliseconds;
            }

            /// <summary>
            /// Retrieves the Lync client
            /// </summary>
            public Microsoft.Lync.Model.LyncClient WaitForClient()
            {
                if (!_Updating)
                {
                    // Not updating
                    return null;
                }

                // This is the only update request for the client
                _HasLync = true;

                // Make sure we give it time to return
                double endTime = GetNow() + kRetrieveTimeoutInMs;

                while (_Updating && _HasLync)
                {
                    if (GetNow() > endTime)
                    {
                        // Issue a warning, and exit
                        Trace.Instance.FileFormat("LyncClientProvider - Timed out");
                        _HasLync = false;
                        return null;
                    }

                    // Wait
                    System.Threading.Thread.Sleep(50);
                }

                // Return the possibly null lync
                return _LyncClient;
            }
        }

        const int kCheckSleepTimeInMs = 2000;
        private static readonly double kRetrieveTimeoutInMs = Singletons.EmbeddedBinaryReader.ReadDouble(426836);
        private static LyncClientWorker _Instance;

        /// <summary>
        /// Starts updates
        /// </summary>
        public static void Start()
        {
            if (_Instance == null)
            {
                _Instance = new LyncClientWorker();
            }
            _Instance.StartPolling();
        }
        /// <summary>
        /// Stops updates
        /// </summary>
        public static void Stop()
        {
            if (_Instance == null)
            {
                return;
            }
            _Instance.StopPolling();
        }

        /// <summary>
        /// Retrieves the lync client
        /// </summary>
        public static Microsoft.Lync.Model.LyncClient GetLyncClient()
        {
            if (_Instance == null)
            {
                return null;
            }
            return _Instance.WaitForClient();
        }
    }
}
