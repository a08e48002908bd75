/*
 * Keeps only the newest Size items: Enqueue adds first and then dequeues the oldest items until
 * Count fits.
 */
using System.Collections.Concurrent;

namespace Fensatix.Interact.Utility
{
    public class FixedSizedQueue<T> : ConcurrentQueue<T>
    {
        public FixedSizedQueue(int size)
        {
            Size = size;
        }

        public int Size { get; private set; }

        /// <summary>
        /// This hides the base method rather than overriding it, so enqueueing through a
        /// ConcurrentQueue&lt;T&gt; reference skips the trimming.
        /// </summary>
        public new void Enqueue(T obj)
        {
            base.Enqueue(obj);
            lock (this)
            {
                while (Count > Size)
                {
                    var ret = TryDequeue(out T _);
                }
            }
        }
    }
}
