/*
 * Runs queued actions one at a time, in order, from ExecutionLoop, which is handed to
 * m_ExecutionThread and started again by each TriggerExecution. ExecAsync queues work without
 * waiting, and logs any exception together with the stack of the code that queued it. Exec blocks
 * the caller until its action has run, then rethrows the action's exception on the caller; if it
 * is already on the loop's thread, it runs the action inline instead. Enqueue-plus-trigger and
 * dequeue-plus-exit share m_TaskLock. Dispose stops the loop after its current action and releases
 * any caller still waiting in Exec.
 */
using Fensatix.Utility;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Trace = Fensatix.Utility.Trace;

namespace Fensatix.Interact.Threading
{
    public class SerializedExecutionThread : IDisposable
    {
        /// <summary>
        /// Set only by Dispose. Once set, the loop stops after its current action, and Exec and
        /// ExecAsync return without doing anything.
        /// </summary>
        private bool _isAboutToBeDisposed;
        /// <summary>
        /// Holds the managed id of the thread running ExecutionLoop, or ThreadId.NoThread once the
        /// queue drains or Dispose runs. Exec compares the calling thread against it to decide
        /// whether to run inline.
        /// </summary>
        private int _threadId;
        /// <summary>
        /// True while an action runs, so WaitForTaskQueueToBeEmpty still counts as busy an empty
        /// queue whose last action has not finished.
        /// </summary>
        private bool _working;

        private readonly SingleMindedTriggeredExecutionThread m_ExecutionThread;
        private readonly ConcurrentQueue<Action> m_Tasks = new ConcurrentQueue<Action>();
        /// <summary>
        /// An action queued just as the loop finds the queue empty is either dequeued in this run
        /// or triggers a new run after the loop returns.
        /// </summary>
        private readonly object m_TaskLock = new object();
        private readonly ManualResetEvent m_Disposed = new ManualResetEvent(false);

        public SerializedExecutionThread(string name)
        {
            m_ExecutionThread = new SingleMindedTriggeredExecutionThread(ExecutionLoop, name);
        }

        public int IdleTimeToWaitUntilThreadExpires
        {
            set { m_ExecutionThread.QuiescentTimeToWaitUntilThreadExpires = value; }
        }

        private void ExecutionLoop()
        {
            // Exec on this thread must run inline: queuing and then waiting would block forever,
            // because the loop cannot dequeue while the current action is still running.
            _threadId = Thread.CurrentThread.ManagedThreadId;

            while(!_isAboutToBeDisposed)
            {
                try
                {
                    Action temp;
                    lock (m_TaskLock)
                    {
                        m_Tasks.TryDequeue(out temp);
                        // An empty queue ends this run of the loop; the next RawExecAsync call
                        // triggers execution again.
                        if (temp == null)
                        {
                            _threadId = ThreadId.NoThread;
                            return;
                        }
                    }

                    _working = true;
                    temp.Invoke();
                }
                catch (OperationCanceledException)
                {
                }
                catch (ThreadAbortException)
                {
                    // An abort during disposal is only traced; the loop condition then ends the
                    // loop. At any other time the abort is rethrown.
                    if(!_isAboutToBeDisposed)
                        throw;
                    Trace.Instance.TraceInformation("Thread aborted while disposing.");
                }
                finally{ _working = false; }
            }
        }

        public void Dispose()
        {
            if (_isAboutToBeDisposed)
                return;
            _isAboutToBeDisposed = true;
            // Releases every RawExec caller blocked in WaitAny, even if its action never ran.
            m_Disposed.Set();
            _threadId = ThreadId.NoThread;
            m_ExecutionThread.Dispose();
        }

        public void ExecAsync(Action action)
        {
            if (_isAboutToBeDisposed)
                return;
            // Captured here on the calling thread, because inside the lambda the stack would show
            // only the loop.
            var call = new StackTrace();

            RawExecAsync(() =>
            {
                try
                {
                    action();
                }
                catch (Exception rae)
                {
                    Trace.Instance.TraceError(rae);
                    Trace.Instance.TraceError(call);
                }
            });
        }

        private void RawExecAsync(Action action)
        {
            lock (m_TaskLock)
            {
                m_Tasks.Enqueue(action);
                m_ExecutionThread.TriggerExecution();
            }
        }

        public void Exec(Action action)
        {
            if (_isAboutToBeDisposed)
                return;

            if (Thread.CurrentThread.ManagedThreadId == _threadId)
            {
                action();
                return;                
            }

            RawExec(action);
        }
 
        private void RawExec(Action action)
        {
            // Signalled in finally, so the waiting caller is released even when the action throws.
            var e = new AutoResetEvent(false);
            ExceptionDispatchInfo exception = null;

            RawExecAsync(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    exception = ExceptionDispatchInfo.Capture(ex);
                }
                finally
                {
                    e.Set();
                }
            });

            // WaitAny returns index 0 when the action finished and 1 when disposal released the
            // wait; in the second case the method returns with no exception to rethrow.
            bool result = WaitHandle.WaitAny(new WaitHandle[] { e, m_Disposed }) == 0;
            if (result)
                e.Dispose();
            if (exception != null)
                exception.Throw();
        }

        public T Exec<T>(Func<T> func)
        {
            if (_isAboutToBeDisposed)
                return default(T);

            if (Thread.CurrentThread.ManagedThreadId == _threadId)
            {
                return func();
            }
            return RawExec(func);
        }

        #region Private methods

        private T RawExec<T>(Func<T> func)
        {
            var e = new AutoResetEvent(false);
            ExceptionDispatchInfo exception = null;
            var result = default(T);
            RawExecAsync(() =>
            {
                try
                {
                    result = func();
                }
                catch (Exception ex)
                {
                    exception = ExceptionDispatchInfo.Capture(ex);
                }
                finally
                {
                    bool success = e.Set();
                }
            });

            // If disposal releases the wait before func runs, result is still default(T), so the
            // caller gets null or 0.
            bool result2 = WaitHandle.WaitAny(new WaitHandle[] { e, m_Disposed }) == 0;
            if (result2)
                e.Dispose();
            if (exception != null)
                exception.Throw();

            return result;
        }

        #endregion

        public void WaitAndDispose(int timeout)
        {
            WaitForTaskQueueToBeEmpty(timeout);
            // Disposes even when the timeout expired with work still queued.
            Dispose();
        }

        public void WaitForTaskQueueToBeEmpty(int timeout)
        {
            var startWaitTime = DateTime.UtcNow;
            // Polls every 1 ms until the timeout elapses, the queue is empty with nothing running,
            // or disposal starts. For example, with timeout 0 it returns at once.
            while((DateTime.UtcNow - startWaitTime).TotalMilliseconds < timeout && ((m_Tasks.Any() || _working)&& !_isAboutToBeDisposed))
            {
                Thread.Sleep(1);
            }
        }
    }
}
