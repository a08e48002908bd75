// .Net Framework can't catch exceptions from System.Threading.Timer, so we wrap them
// whenever we create a Timer.

using System;
using System.Diagnostics;
using System.Threading;

namespace Fensatix.Interact.Utility
{
    public class ThreadingTimerWrapper : IDisposable
    {       
        private readonly Timer _timer;
        
        public ThreadingTimerWrapper(TimerCallback callback, string name)
        {
            _timer = new Timer(WrapCallback(callback, new StackTrace(), name));
        }

        public ThreadingTimerWrapper(TimerCallback callback, object state, int dueTime, int period, string name)
        {          
            _timer = new Timer(WrapCallback(callback, new StackTrace(), name), state, dueTime, period);
        }

        public ThreadingTimerWrapper(TimerCallback callback, object state, uint dueTime, uint period, string name)
        {
            _timer = new Timer(WrapCallback(callback, new StackTrace(), name), state, dueTime, period);
        }

        public ThreadingTimerWrapper(TimerCallback callback, object state, long dueTime, long period, string name)
        {
            _timer = new Timer(WrapCallback(callback, new StackTrace(), name), state, dueTime, period);
        }

        public ThreadingTimerWrapper(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period, string name)
        {
            _timer = new Timer(WrapCallback(callback, new StackTrace(), name), state, dueTime, period);
        }

        private static TimerCallback WrapCallback(TimerCallback callback, StackTrace trace, string source)
        {
            return (s) => {
                try
                {
                    callback(s);
                }
                catch (Exception ex)
                {
                    Fensatix.Utility.Trace.Instance.TraceError(trace);
                    AppCenterWrapper.TrackHandledException(ex, source);
                    Fensatix.Utility.Trace.Instance.TraceError(ex);
                }                
            };
        }

        public void Change(int dueTime, int period)
        {
            //Documentation says this throws ObjectDisposedException if the Timer has already been disposed.
            var result = _timer.Change(dueTime, period);
        }

        public void Change(uint dueTime, uint period)
        {
            //Documentation says this throws ObjectDisposedException if the Timer has already been disposed.
            var result = _timer.Change(dueTime, period);
        }

        public void Change(long dueTime, long period)
        {
            //Documentation says this throws ObjectDisposedException if the Timer has already been disposed.
            var result = _timer.Change(dueTime, period);
        }

        public void Change(TimeSpan dueTime, TimeSpan period)
        {
            //Documentation says this throws ObjectDisposedException if the Timer has already been disposed.
            var result = _timer.Change(dueTime, period);
        }

        public void Dispose()
        {
            _timer.Dispose();           
        }

        /// <summary>
        /// Stops the timer and lets it go without waiting for a callback that is running
        /// </summary>
        public void StopThreadNoWait()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
            _timer.Dispose();
        }

        public void Dispose(WaitHandle notifyObject)
        {
            var result = _timer.Dispose(notifyObject);
        }
    }
}
