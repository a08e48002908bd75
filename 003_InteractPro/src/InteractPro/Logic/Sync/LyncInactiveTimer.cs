using System;
using Fensatix.Interact.Logic.Sync.DataClasses;
using Fensatix.Utility;

namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// Tracks the availability the client last asked Lync to show (Lync takes a while to apply it)
    /// and when the workstation became inactive while Lync was busy. A pending request older than
    /// <see cref="PendingTimeout"/> is dropped.
    /// </summary>
    public sealed class LyncInactiveTimer
    {
        public static readonly TimeSpan PendingTimeout = TimeSpan.FromSeconds(30);

        private static readonly LyncInactiveTimer instance = new LyncInactiveTimer();
        private readonly object syncRoot = new object();
        private bool running;
        private object pendingRequest;
        private DateTime pendingSince;
        private DateTime? inactiveSince;

        private LyncInactiveTimer()
        {
        }

        public static LyncInactiveTimer Instance => instance;

        /// <summary>When the workstation became inactive, null while active.</summary>
        public DateTime? InactiveSince
        {
            get { lock (syncRoot) { return inactiveSince; } }
        }

        /// <summary>The availability info or custom activity id still waiting for Lync, null when none.</summary>
        public object PendingRequest
        {
            get
            {
                lock (syncRoot)
                {
                    if (pendingRequest != null && DateTime.UtcNow - pendingSince > PendingTimeout)
                    {
                        Trace.Instance.WriteLine("LyncInactiveTimer: Lync did not apply " + pendingRequest + " in time");
                        pendingRequest = null;
                    }
                    return pendingRequest;
                }
            }
        }

        public void CreateInstance()
        {
            lock (syncRoot)
            {
                running = true;
                pendingRequest = null;
                inactiveSince = null;
            }
        }

        public void StopInstance()
        {
            lock (syncRoot)
            {
                running = false;
                pendingRequest = null;
                inactiveSince = null;
            }
        }

        /// <summary>The workstation became inactive <paramref name="secondsSinceInput"/> seconds ago while Lync showed <paramref name="info"/>.</summary>
        public void StartInactivity(LyncAvailabilityInfo info, int secondsSinceInput)
        {
            lock (syncRoot)
            {
                inactiveSince = DateTime.UtcNow - TimeSpan.FromSeconds(Math.Max(0, secondsSinceInput));
            }
            Trace.Instance.WriteLine("LyncInactiveTimer: inactive since " + inactiveSince + " while " + info);
        }

        /// <summary>Lync reports the user inactive or away.</summary>
        public void MarkInactive()
        {
            lock (syncRoot)
            {
                if (inactiveSince == null)
                {
                    inactiveSince = DateTime.UtcNow;
                }
            }
        }

        public void CreateTimer(LyncAvailabilityInfo info)
        {
            SetPending(info);
        }

        public void CreateTimer(int customActivityId)
        {
            SetPending(customActivityId);
        }

        /// <summary>Lync now shows <paramref name="info"/>: the request for it is done.</summary>
        public void RemoveTimer(LyncAvailabilityInfo info)
        {
            lock (syncRoot)
            {
                if (Equals(pendingRequest, info))
                {
                    pendingRequest = null;
                }
                inactiveSince = null;
            }
        }

        public void RemoveAnyTimer()
        {
            lock (syncRoot)
            {
                pendingRequest = null;
            }
        }

        private void SetPending(object request)
        {
            lock (syncRoot)
            {
                if (!running)
                {
                    return;
                }
                pendingRequest = request;
                pendingSince = DateTime.UtcNow;
            }
        }
    }
}
