using System;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI
{
    /*! \class GlobalOneSecondCounter
        \brief A class to ensure that a once per second event is synchronized at the second boundaries.
    Works by having a timer that goes off at the exact 1/2 second mark, and then spawns another watch
    repeating every second. This allows us to synchronize with the system time and have a timer that
    goes off plenty close to the second mark.
    */
    public class GlobalOneSecondCounter : IDisposable
    {
        ThreadingTimerWrapper m_Timer1 = null;
        ThreadingTimerWrapper m_Timer2 = null;

        public event EventHandler Tick;

        public static GlobalOneSecondCounter Instance = new GlobalOneSecondCounter();

        private GlobalOneSecondCounter()
        {
            // first get it synchronized to the exact second.
            m_Timer1 = new ThreadingTimerWrapper(timer1_Tick, null, 1500 - DateTime.UtcNow.Millisecond, System.Threading.Timeout.Infinite, Constants.GlobalTimers);
        }

        void timer1_Tick(object state)
        {
            m_Timer1.Dispose();
            m_Timer1 = null;

            m_Timer2 = new ThreadingTimerWrapper(timer2_Tick, null, 1000, 1000, Constants.GlobalTimers);
        }

        void timer2_Tick(object state)
        {
            EventHandler eh = Tick;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            if (m_Timer1 != null)
            {
                m_Timer1.Dispose();
                m_Timer1 = null;
            }

            if (m_Timer2 != null)
            {
                m_Timer2.Dispose();
                m_Timer2 = null;
            }
        }
    }
}
