// .Net Framework can't catch exceptions from System.Threading.Tasks.Task, so we wrap them
// whenever we create a Task.

using System;
using System.Threading.Tasks;
using System.Diagnostics;

namespace Fensatix.Interact.Utility
{
    public class TaskWrapper : IDisposable
    {
        readonly Task _task;

        public TaskWrapper(Action action, string source)
        {
            // The stack trace is captured here on the constructing thread, so a later failure
            // inside the task can be logged with where the task was created.
            _task = new Task(WrapCallback(action, new StackTrace(), source));
        }

        private static Action WrapCallback(Action action, StackTrace trace, string source)
        {
            return () => {
                // Exceptions are caught and logged inside the task, so the task still completes
                // normally.
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Fensatix.Utility.Trace.Instance.TraceError(trace);
                    AppCenterWrapper.TrackHandledException(ex, source);
                    Fensatix.Utility.Trace.Instance.TraceError(ex);
                }
            };
        }

        /// <summary>
        /// The task is built unstarted, so nothing runs until this call.
        /// </summary>
        public void Start()
        {
            _task.Start();
        }

        /// <summary>
        /// Returns false if the timeout in milliseconds passes first.
        /// </summary>
        public bool Wait(int timeout)
        {
            return _task.Wait(timeout);
        }

        public void Dispose()
        {
            _task.Dispose();
        }
    }
}
