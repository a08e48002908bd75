/*
 * Keeps the latest log text in a fixed-size byte ring. NLog calls Write, which appends ASCII bytes
 * under a lock and wraps to the start. BufferedText takes the same lock and returns the contents
 * oldest first.
 */
namespace App
{
    using NLog;
    using NLog.Targets;

    class RingBufferTarget : TargetWithLayout
    {
        private readonly int _size;
        private readonly byte[] _buffer;
        private int _position;
        private readonly object _lock = new object();

        public RingBufferTarget(int size)
        {
            this._size = size;
            this._buffer = new byte[size];
        }

        public string BufferedText
        {
            get
            {
                // Zero timeout: if a write holds the lock, the reader gets an empty string instead
                // of waiting.
                if (!System.Threading.Monitor.TryEnter(this._lock, 0))
                {
                    return string.Empty;
                }
                try
                {
                    byte[] target = new byte[this._size];
                    // With size 10 and position 3, bytes 3..9 come first and then bytes 0..2, so
                    // the oldest data leads; slots never written decode as NUL characters.
                    System.Array.Copy(this._buffer, this._position, target, 0, this._size - this._position);
                    if (this._position > 0)
                    {
                        System.Array.Copy(this._buffer, 0, target, this._size - this._position, this._position);
                    }
                    return System.Text.Encoding.ASCII.GetString(target);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this._lock);
                }
            }
        }

        protected override void Write(LogEventInfo logEvent)
        {
            
            lock (this._lock)
            {
                AppendToBuffer(logEvent);
            }
        }

        private void AppendToBuffer(LogEventInfo logEvent)
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(base.Layout.Render(logEvent) + System.Environment.NewLine);
            int start = 0;
            int offset = 0;
            while (start < bytes.Length)
            {
                // Copies in chunks that stop at the buffer end, wrapping position to zero; with
                // size 10, position 8 and 5 bytes, 2 bytes land at 8..9 and 3 at 0..2, leaving
                // position 3.
                int length = System.Math.Min(bytes.Length - offset, this._size - this._position);
                System.Array.Copy(bytes, offset, this._buffer, this._position, length);
                start += length;
                offset += length;
                this._position += length;
                if (this._position >= this._size)
                {
                    this._position = 0;
                }
            }
        }
    }
}
