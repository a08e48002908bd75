/*
 * Raises Fire once per Raise call after a delay in milliseconds, using a separate timer for each
 * call. All timers sit in one list guarded by a single lock, which tick handling and Dispose also
 * take.
 */
using System.Timers;
using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Utility
{
    public class DelayedEventRaiser : IDisposable
    {
        private readonly int _delayTime;

        private readonly object _myTimerLock = new object();
        private readonly List<Timer> _timers = new List<Timer>();
        public EventHandler Fire;

        public DelayedEventRaiser(int delayTime) => _delayTime = delayTime;

        public void Raise()
        {
            lock (_myTimerLock)
            {
                var timer = new Timer(_delayTime);
                _timers.Add(timer);
                timer.Elapsed += MyTimerTick;
                timer.Start();
            }
        }

        private void MyTimerTick(object sender, ElapsedEventArgs e)
        {
            lock (_myTimerLock)
            {
                var myTimer = (Timer) sender;
                // Timers repeat by default, so disposing this one on its first tick stops it from
                // firing again.
                myTimer.Dispose();
                var ret = _timers.Remove(myTimer);
                // Fire runs inside the lock, so Raise and Dispose on other threads wait for the
                // handlers to return.
                Fire?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            lock (_myTimerLock)
            {
                _timers.ForEach(delegate(Timer timer) { timer.Dispose(); });
                _timers.Clear();
            }
        }
    }
}
