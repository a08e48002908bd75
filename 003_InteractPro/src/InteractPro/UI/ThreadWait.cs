using System;
using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Waits of the UI code on a condition, traced with the id of the waiting thread.
    /// </summary>
    public static class ThreadWait
    {
        private const int PollMilliseconds = 10;

        /// <summary>The managed id of the calling thread</summary>
        public static int MyID
        {
            get { return System.Threading.Thread.CurrentThread.ManagedThreadId; }
        }

        /// <summary>
        /// Waits until the condition holds or the timeout has passed; returns whether it holds.
        /// </summary>
        public static bool WaitUntil(int threadId, string description, Func<bool> condition, int timeoutMilliseconds)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            while (!condition())
            {
                if (DateTime.UtcNow >= end)
                {
                    Trace.Instance.Info("[" + threadId + "] Timed out: " + description);
                    return false;
                }
                System.Threading.Thread.Sleep(PollMilliseconds);
            }
            return true;
        }
    }
}
