namespace Fensatix.Interact.Threading
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics;
   using System.Threading;
   using Fensatix.Interact.Utility;
   using Fensatix.Utility;
   using Trace = Fensatix.Utility.Trace;

   /// <summary>
   /// This class manages a special case of threading where the
   /// thread being managed is entirely triggered, but can take
   /// advantage of state information.  Thus, it repeatedly checks
   /// if it should execute, but ignores it if nothing has
   /// triggered it. This can be useful where polling is not an
   /// option.  The cost of pulling is a kernal call each time it is triggered.
   /// 
   /// When the thread has not be triggered for a some amount of time,
   /// it will issue its <see cref="OnQuiescent">OnQuiescent</see>
   /// event.  This indicates that all actions being performed
   /// due to a trigger may be complete.
   /// 
   /// Subsequent triggering will cause the <see cref="Quiescent">Quiescent</see>
   /// to become false, allowing for additional dependent actions to occur,
   /// which may trigger the action requiring anew, and so on...
   ///
   /// </summary>
   public partial class SingleMindedTriggeredExecutionThread :
      IDisposable
   {
      /// <summary>
      /// Create one
      /// </summary>
      /// <param name="action">action to perform</param>
      /// <param name="name">of this thread</param>
      public SingleMindedTriggeredExecutionThread(Action action, String name)
      {
         _action = action;
         _name = name;

         _timerWrapper = new ThreadingTimerWrapper(onQuiescentTimerCallback, THREAD_PREFIX + _name);
         _waitEvents[_executionSeemsTriggeredEventIndex] = _executionSeemsTriggeredEvent;
         _waitEvents[_cancellingTaskEventIndex] = _cancellingTaskEvent;
      }

      /// <summary>
      /// Amount that we pause before the action is eligble for execution
      /// the first time
      /// </summary>
      ///
      public Int32  PauseBeforeInitialExecution
      {
         private get => _pauseBeforeInitialExecution;

         set => _pauseBeforeInitialExecution = value;
      }

      /// <summary>
      /// Amount that we pause before the action is eligble for execution 
      /// a subsequent time
      /// </summary>
      public Int32 PauseBetweenExecutions
      {
         private get => _pauseBetweenExecutions;

         set => _pauseBetweenExecutions = value;
      }

      /// <summary>
      /// Time before <see cref="OnQuiescent"/> event is issued after last
      /// triggering of the thread's action
      /// </summary>
      public int QuiescentTimeToWaitUntilThreadExpires
      {
         private get => _quiescentTimeToWaitUntilThreadExpires;

         set => _quiescentTimeToWaitUntilThreadExpires = value;
      }

      /// <summary>
      /// We are currently quiescent -- meaning that the action has
      /// been triggered and hasn't been since its last execution
      /// WHile in this state, the <see cref="OnQuiescent">OnQuiescent</see>
      /// event or the <see cref="BlockTilQuiescent()">BlockTilQuiescent</see>
      /// methods can be operable.
      /// </summary>
      public bool Quiescent
      {
         get => _quiescent;
         private set => _quiescent = value;
      }

      /// <summary>
      /// Event to indicate that the thread has entered, or is currently
      /// in the <see cref="Quiescent">Quiescent</see> state.  We don't
      /// notify of leaving this state, as it is likely that any notification
      /// will occur synchronously.
      /// </summary>
      public event Action OnQuiescent
      {
         add
         {
            Action prior, newHandler;
            do
            {
               prior = _onQuiescent;
               newHandler = (Action)Delegate.Combine(prior, value); // swap in with thread safety
            }
            while (!ReferenceEquals(prior,
                           Interlocked.CompareExchange(ref _onQuiescent, newHandler, prior))
               );
         }
         remove
         {
            Action prior, newHandler;
            do
            {
               prior = _onQuiescent;
               newHandler = (Action)Delegate.Remove(prior, value); // swap in with thread safety
            }
            while (!ReferenceEquals(prior,
                           Interlocked.CompareExchange(ref _onQuiescent, newHandler, prior))
               );
         }
      }

      /// <summary>
      /// IDisposable
      /// </summary>
      public void Dispose()
      {
         lock (_disposalLocker)
         {
            if (_disposed)
            {
               return;
            }
            _disposed = true;
            _threadRunning = false;
            _cancellingTaskEvent.Set();
         }
         cancelTaskIfPending();
         _timerWrapper.Dispose();
         _cancellingTaskEvent.Dispose();
         _executionSeemsTriggeredEvent.Dispose();
      }

      /// <summary>
      /// Indicate that the action should be invoked at
      /// some point in the near future. This method is non-blocking.
      ///
      /// Repeated calls to this method have no effect until the action
      /// executes.
      /// </summary>
      public void TriggerExecution()
      {
         try
         {
            lock (_disposalLocker)
            {
               if (_disposed)
               {
                  return;
               }

               _timerWrapper.Change(Timeout.Infinite, Timeout.Infinite);
               _inhibitQuiescentEvent = true;
               _executionSeemsTriggeredEvent.Set();
               _stackTraceAtTriggerExecution = new StackTrace();
               Quiescent = false;

               if (_threadRunning)
               {
                  return;
               }

               StartNewThread();
               _threadRunning = true;
            }
         }
         catch (ObjectDisposedException e)
         {
            handleOobe(e);
         }
         catch (Exception e)
         {
            handleException(e);
         }
      }

      private void handleOobe(ObjectDisposedException oobe)
      {
         if (_disposed)
         {
            Trace.Instance.TraceVerbose("Caught OOBE during dispose");
         }
         else
         {
            handleException(oobe);
         }
      }

      private void handleException(Exception e)
      {
         AppCenterWrapper.TrackHandledException(e, _name);
         Trace.Instance.TraceError(e);
      }

      /// <summary>
      /// Start the new thread running
      /// </summary>
      protected virtual void StartNewThread()
      {
         cancelTaskIfPending();
         Trace.Instance.TraceExtremelyVerbose("Creating SMT Thread: " + _name);
         _thrd = new TaskWrapper(actionProcessingLoop,
                                 _name);
         bool br = _cancellingTaskEvent.Reset();
         _thrd.Start();
      }

      private void cancelTaskIfPending()
      {
         if (_thrd == null)
         {
            return;
         }
         try
         {
            Trace.Instance.TraceExtremelyVerbose("Terminating SMT Thread " + _name);

            if (!_thrd.Wait(TASK_CANCELLATION_DELAY_MSECS))
            {
               Trace.Instance.TraceError("SMT Thread " + _name + " did not terminate when expected.  Recovery is blocked?");
               Trace.Instance.TraceError(new StackTrace());
            }
            else
            {
               _thrd.Dispose();
            }
         }
         catch (Exception e)
         {
            Trace.Instance.TraceWarning(e);
         }
         finally
         {
            _thrd = null;
         }
      }

      /// <summary>
      /// Blocks until we reach the <see cref="Quiescent">Quiescent</see> state.
      /// </summary>
      /// <returns>whether we reached the quiescent state</returns>
      public bool BlockTilQuiescent()
      {
         return waitForEvent(ewh => ewh.WaitOne());
      }

      /// <summary>
      /// Same as the version without the timeout.  Return whether arrival to the desired
      /// state occurred within the indicated number of msecs.  If not, the object is
      /// internally in an undefined state. Should the state change later, that will not
      /// be reflected in what has been returned by this API
      ///
      /// Note that if this methods exits because of time, the object becomes useless.
      ///
      /// </summary>
      /// <param name="msecs">max amount of time to wait</param>
      /// <returns>whether we reached the quiescent state</returns>
      public bool BlockTilQuiescent(Int32 msecs)
      {
         return waitForEvent(ewh => ewh.WaitOne(msecs));
      }

      /// <summary>
      /// Common method for blocking operation. Allow access to both the blocking form
      /// and timeout'able form.
      /// </summary>
      /// <param name="waiter">method that does the waiting. Returns whether entry into non-quiescent state was occurred</param>
      private bool waitForEvent(Func<ManualResetEvent, bool> waiter)
      {
         bool gotSignal;
         ManualResetEvent ewh;

         lock (_waitForQuiescentLocker)
         {
            if (Quiescent)
            {
               return true;
            }

            ewh = new ManualResetEvent(false);
            _waitForQuiescentLockers.Add(ewh);
         }
         gotSignal = waiter(ewh);

         lock (_waitForQuiescentLocker)
         {
            _waitForQuiescentLockers.Remove(ewh);
         }
         ewh.Dispose();
         return gotSignal;
      }

      private void actionProcessingLoop()
      {
         try
         {
            actionProcessingLoopBody();
         }
         catch (ObjectDisposedException oobe)
         {
            handleOobe(oobe);
         }
      }

      private void actionProcessingLoopBody()
      {
         DateTime lastExecution = DateTime.UtcNow;

         // always wait an amount of time before the first execution, regardless
         // of our last execution time
         pause(lastExecution, PauseBeforeInitialExecution);
         lastExecution = DateTime.UtcNow.Subtract(TimeSpan.FromMilliseconds(PauseBetweenExecutions));

         while (true)
         {
            // wait an amount of time since the last invocation 
            // this is to avoid, e.g. periodic triggers adding
            // to processing at a rate greater than than the thread can consume
            // effectively, more wasted time....
            pause(lastExecution, PauseBetweenExecutions);

            lock (_disposalLocker)
            {
               if (!_inhibitQuiescentEvent)
               {
                  // nothing has triggered us since the last execution
                  firstExecution();
                  if (!_threadRunning)
                  {
                     return;
                  }
               }
            }

            if (Quiescent)
            {
               quiescentPendingExecutionBody();
            }

            if (!_threadRunning && !_inhibitQuiescentEvent)
            {
               // we are being shut down
               return;
            }

            _inhibitQuiescentEvent = false;

            if (!_disposed)
            {
               // ensure this event doesn't glom us up later
               bool br = _executionSeemsTriggeredEvent.Reset();
            }

            executeAction();
            lastExecution = DateTime.UtcNow;
         }
      }

      /// <summary>
      /// Perform a pause, anywhere between 0 and pauseAmount from
      /// lastExecution time, no matter how long it has been from the
      /// last execution
      /// </summary>
      /// <param name="lastExecution">last execution time</param>
      /// <param name="pauseAmount">amount we are supposed to pause</param>
      /// Note that this pause is somewhat more than intuitive because of previous
      /// executions extending the pauses.  Thus, we will usually pause more
      /// than expected.
      private void pause(DateTime lastExecution, Int32 pauseAmount)
      {
         Int32 sleepTime = pauseAmount - (Int32)(DateTime.UtcNow - lastExecution).TotalMilliseconds;

         if (sleepTime > Timeout.Infinite)
         {
            bool s = _cancellingTaskEvent.WaitOne(sleepTime);
         }
      }

      /// <summary>
      /// Call the action, and catch any exceptions reporting on the delegates
      /// to report them to the user
      /// </summary>
      private void executeAction()
      {
         try
         {
            _action();
         }
         catch (Exception e)
         {
            Trace.Instance.TraceError(_stackTraceAtTriggerExecution);

            AppCenterWrapper.TrackHandledException(e, _name);
            Trace.Instance.TraceError(e);
         }
      }

      /// <summary>
      /// This method notifies all those interested that we have transitioned
      /// from a non-quiescent state to a quiescent state
      /// </summary>
      private void firstExecution()
      {
         if (!_threadRunning)
         {
            return;
         }

         if (!Quiescent)
         {
            Quiescent = true;

            lock (_waitForQuiescentLocker)
            {
               _waitForQuiescentLockers.ForEach(ewh => ewh.Set());
            }
            ThreadPoolWrapper.QueueUserWorkItem(notifyOnQuiescentThreadBodyImpl,
                                                THREAD_PREFIX + _name + " event");
         }
         _timerWrapper.Change(QuiescentTimeToWaitUntilThreadExpires, Timeout.Infinite);
      }

      private void quiescentPendingExecutionBody()
      {
         Int32 pendingIndex;
         try
         {
            pendingIndex = WaitHandle.WaitAny(_waitEvents);
         }
         catch (ObjectDisposedException)
         {
            if (_threadRunning)
            {
               throw;
            }
            // normal
            return;
         }
      }

      private void onQuiescentTimerCallback(object ignored)
      {
         lock (_disposalLocker)
         {
            if (!Quiescent)
            {
               return;
            }
            _threadRunning = false;
            bool e = _cancellingTaskEvent.Set();
            cancelTaskIfPending();
         }
      }

      private void notifyOnQuiescentThreadBodyImpl(object ignored)
      {
         var temp = _onQuiescent;
         if (temp == null)
         {
            return;
         }
         temp();
      }

      private const String THREAD_PREFIX = "SMTT: ";

      private const Int32 TASK_CANCELLATION_DELAY_MSECS = 5000;

      private const Boolean UNINITIALIZED = false;

      private readonly Action _action;
      private readonly List<ManualResetEvent> _waitForQuiescentLockers = new List<ManualResetEvent>();
      private readonly object _waitForQuiescentLocker = new object();
      private StackTrace _stackTraceAtTriggerExecution;
      private readonly String _name;

      private TaskWrapper _thrd;

      private Boolean _disposed;
      private readonly ManualResetEvent _cancellingTaskEvent = new ManualResetEvent(UNINITIALIZED);
      private readonly AutoResetEvent _executionSeemsTriggeredEvent = new AutoResetEvent(UNINITIALIZED);
      private bool _inhibitQuiescentEvent = false;
      private bool _threadRunning = false;
      private readonly object _disposalLocker = new object();
      private readonly ThreadingTimerWrapper _timerWrapper;
      private readonly WaitHandle[] _waitEvents = new WaitHandle[2];

      private int _pauseBeforeInitialExecution = 0;
      private int _pauseBetweenExecutions = 0;
      private int _quiescentTimeToWaitUntilThreadExpires = 500;
      private bool _quiescent = false;
      private Action _onQuiescent;

      private const Int32 _executionSeemsTriggeredEventIndex = 0;
      private const Int32 _cancellingTaskEventIndex = 1;
   }
}
