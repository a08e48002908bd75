/*
 * Runs callbacks on the .NET thread pool or inline, catching their exceptions and reporting them
 * to Trace and to AppCenterWrapper.TrackHandledException under the given source. The queuing
 * methods capture the caller's stack when the work is queued, so a failure log shows where the
 * work came from. The DoAction methods swallow every exception except ErrorCodeException, which
 * they rethrow after reporting.
 */
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using System;
using System.Diagnostics;
using System.Threading;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Threading
{
    #region ThreadPoolWrapper

    public static class ThreadPoolWrapper
    {
        public static void QueueUserWorkItem(WaitCallback callback, string source)
        {
            // StackTrace is taken on the queuing thread; once the callback runs on the pool, its
            // own stack no longer shows the caller.
            ThreadPool.QueueUserWorkItem(NewCallback(callback, new StackTrace(), source));
        }

        public static void QueueUserWorkItem(WaitCallback callback, object state, string source)
        {
            var result = ThreadPool.QueueUserWorkItem(NewCallback(callback, new StackTrace(), source), state);
        }

        private static WaitCallback NewCallback(WaitCallback callback, StackTrace call, string source)
        {
            // The catch keeps exceptions from escaping onto a pool thread, where .NET would treat
            // them as unhandled and end the process.
            return new WaitCallback(state =>
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    Trace.Instance.TraceError(call);
                    AppCenterWrapper.TrackHandledException(e, source);
                    Trace.Instance.TraceError(e);
                }
            });
        }

        public static void DoAction(Action action, string source = null)
        {
            GetWrappedAction(action, source)();
        }
        
        public static T DoAction<T>(Func<T> action, string source = null)
        {
            return GetWrappedAction(action, source)();
        }

        private static Action GetWrappedAction(Action action, string source)
        {
            return new Action(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Trace.Instance.TraceError(e);
                    AppCenterWrapper.TrackHandledException(e, source);
                    // Only ErrorCodeException reaches the caller, after it has been logged and
                    // tracked; every other exception stops here.
                    if (e is ErrorCodeException)
                        throw e;
                }
            });
        }

        private static Func<T> GetWrappedAction<T>(Func<T> action, string source)
        {
            return new Func<T>(() =>
            {
                try
                {
                    return action();
                }
                catch (Exception e)
                {
                    Trace.Instance.TraceError(e);
                    AppCenterWrapper.TrackHandledException(e, source);
                    if (e is ErrorCodeException)
                        throw e;
                }

                // Reached only after a swallowed exception. The caller gets default(T), for
                // example null or 0, and cannot tell it from a real result.
                return default(T);
            });
        }
    }

    #endregion
}
