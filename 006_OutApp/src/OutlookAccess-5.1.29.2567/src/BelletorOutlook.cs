/*
 * Wraps an object, usually a COM object, and keeps a process-wide count of live wrappers for each
 * wrapped instance in a static dictionary guarded by a lock. Each constructor raises the count.
 * Dispose lowers it, and only when it reaches zero does it remove the entry and release the object
 * through ComUtils. The finalizer logs where an undisposed wrapper was created and then disposes
 * it. The constructor needs a non-null obj because Dictionary rejects null keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

#pragma warning disable 618

namespace OutlookAccess
{
    public sealed class BelletorOutlook<T>
    {
        public BelletorOutlook(T obj)
        {
            Object = obj;
            // The creation stack trace is kept so the finalizer can report where a wrapper that
            // was never disposed came from.
            creationStacktrace = Environment.StackTrace;
            lock (_lock)
            {
                // Two wrappers around the same object give a count of 2. The first Dispose drops
                // it to 1, and only the second releases the object.
                if (_objectRefCounts.ContainsKey(Object)) {
                    _objectRefCounts[Object]++;
                }
                else
                    _objectRefCounts.Add(Object, 1);
        }
    }

  #region Properties

  public T Object {
            get;
            private set;
        }

        public bool Disposed { get; private set; }
    #endregion //Properties

    #region IDisposable

    public void Dispose() {
            if (Disposed) {
                OutlookAccessLogger.Instance.Warn?.Invoke("Dispose called on an already disposed object");
        }
        else {
            // The flag is set before taking the lock, so a repeated call goes to the warning
            // branch and never decrements twice.
            Disposed = true;
            lock (_lock) {
                if (_objectRefCounts.ContainsKey(Object)) {
                    _objectRefCounts[Object]--;
                    if (_objectRefCounts[Object] == 0) {
                        _objectRefCounts.Remove(Object);
                        ComUtils.ReleaseRemoteObject(Object);
                    }
                }
                else
                {
                    OutlookAccessLogger.Instance.Warn?.Invoke("dictionary should contain object");
        }
                // The reference is cleared so a disposed wrapper no longer reaches the object.
                Object = default(T);
            }
        }
    }

    ~BelletorOutlook()
    {
      if (!Disposed)
            {
                // Any exception from the logging delegates is swallowed so the finalizer still
                // reaches Dispose.
                try {
                    OutlookAccessLogger.Instance.Verbose?.Invoke(creationStacktrace);
                    OutlookAccessLogger.Instance.Warn?.Invoke("You have not called BelletorOutlook<T>.Dispose() for " + Object.GetType().FullName);
        }
        catch
        {
        }
        Dispose();
      }
    }
    #endregion //IDisposable

    #region Helpers

    /// <summary>
    /// The field is static in a generic class, so each closed type BelletorOutlook&lt;T&gt; has its
    /// own dictionary and its own counts.
    /// </summary>
    private static readonly Dictionary<Object, int> _objectRefCounts = new Dictionary<Object, int>();
    private readonly string creationStacktrace;
    private static readonly Object _lock = new Object();

    #endregion //Helpers
  }
}
