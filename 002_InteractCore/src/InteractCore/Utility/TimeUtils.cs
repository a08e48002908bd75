using System;

namespace Fensatix.Interact.Utility
{
    public static class Time
    {
        public static DateTime UtcNow
        {
            get
            {
                return TruncateMilliseconds(DateTime.UtcNow);
            }
        }

        public static DateTime TruncateMilliseconds(DateTime time)
        {
            return time.AddTicks(-(time.Ticks % TimeSpan.TicksPerMillisecond));
        }

        private const string ShortDurationFormat = @"mm\:ss";
        private const string LongDurationFormat = @"h\:mm\:ss";

        public static string FormatDuration(TimeSpan duration)
        {
            // Hours is the hour component of the duration, not total hours: 1h 2m 3s uses the long
            // format and gives 1:02:03, while 2m 3s gives 02:03.
            return duration.ToString(duration.Hours > 0 ? LongDurationFormat : ShortDurationFormat);
        }
    }
}
