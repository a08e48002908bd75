using System;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Formats times shown beside agents and queues.
    /// </summary>
    internal static class DatetimeHelper
    {
        /// <summary>An elapsed time as m:ss, or h:mm:ss from one hour, with days in front past a day</summary>
        public static string PrintableTimeSpan(TimeSpan span)
        {
            if (span < TimeSpan.Zero)
                span = TimeSpan.Zero;
            string time = Time.FormatDuration(new TimeSpan(span.Hours, span.Minutes, span.Seconds));
            return span.Days > 0 ? span.Days + "d " + time : time;
        }
    }
}
