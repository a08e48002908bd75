using System;
using System.Collections.Generic;
using System.Threading;

namespace Fensatix.Utility
{
    /// <summary>
    /// Long-lived background threads, one per named job.
    /// </summary>
    public sealed class PersistentThreadPool
    {
        private readonly HashSet<string> running = new HashSet<string>();
        private readonly object runningLock = new object();

        /// <summary>
        /// Runs the job on a background thread of its own unless a job of that name is already running.
        /// </summary>
        public bool Start(string name, Action job)
        {
            lock (runningLock)
            {
                if (!running.Add(name))
                    return false;
            }

            var thread = new Thread(() =>
            {
                try
                {
                    job();
                }
                catch (Exception ex)
                {
                    Trace.Instance.Error(name + " failed.", ex);
                }
                finally
                {
                    lock (runningLock)
                    {
                        running.Remove(name);
                    }
                }
            });
            thread.IsBackground = true;
            thread.Name = name;
            thread.Start();
            return true;
        }
    }

    public static class Threads
    {
        private static readonly PersistentThreadPool persistentThreadPool = new PersistentThreadPool();

        public static PersistentThreadPool GetPersistentThreadPool()
        {
            return persistentThreadPool;
        }
    }

    public static class ThreadHelper
    {
        /// <summary>
        /// Starts a job that asks the given check every interval and runs for as long as the check holds.
        /// A job of the same name that is still running is not started twice.
        /// </summary>
        public static bool StartLongRunningTask(PersistentThreadPool pool, string name, Func<bool> check, int intervalMs)
        {
            return pool.Start(name, () =>
            {
                while (check())
                {
                    Thread.Sleep(intervalMs);
                }
            });
        }
    }
}
