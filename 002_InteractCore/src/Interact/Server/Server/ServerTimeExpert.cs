using System;

namespace Fensatix.Interact.Server
{
    /// <summary>
    /// Keeps the difference between the phone system's clock and this PC's: the phone sends its time
    /// as an offset from 1970-01-01 UTC (time sync event); times it reports the same way are turned
    /// into local times on this PC's clock.
    /// </summary>
    public class ServerTimeExpert
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly ServerTimeExpert instance = new ServerTimeExpert();

        private readonly object skewLock = new object();
        private TimeSpan serverTimeSinceEpoch;
        private TimeSpan skew = TimeSpan.Zero;

        private ServerTimeExpert()
        {
        }

        public static ServerTimeExpert Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The server's time, as an offset from 1970 (set when the phone sends it)
        /// </summary>
        public TimeSpan ServerTimeSinceEpoch
        {
            get { lock (skewLock) { return serverTimeSinceEpoch; } }
            set
            {
                lock (skewLock)
                {
                    serverTimeSinceEpoch = value;
                    skew = DateTime.UtcNow - (Epoch + value);
                }
            }
        }

        /// <summary>
        /// How far this PC's clock is ahead of the server's
        /// </summary>
        public TimeSpan ClockSkew
        {
            get { lock (skewLock) { return skew; } }
        }

        /// <summary>
        /// Local time (on this PC's clock) of a server time given as an offset from 1970
        /// </summary>
        public DateTime ServerTimeOffsetToLocalTime(TimeSpan offset)
        {
            return (Epoch + offset + ClockSkew).ToLocalTime();
        }

        /// <summary>
        /// UTC time (on this PC's clock) of a server time given as an offset from 1970
        /// </summary>
        public DateTime utcTimeFromUnixEpochTimeSpan(TimeSpan offset)
        {
            return Epoch + offset + ClockSkew;
        }
    }
}
