using System;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Sizes and lengths as the call entries show them.
    /// </summary>
    public static class DataSizes
    {
        /// <summary>
        /// A call's length as minutes and seconds (hours in front once it runs past an hour).
        /// </summary>
        public static string ConversionSeconds(TimeSpan time)
        {
            return Time.FormatDuration(time < TimeSpan.Zero ? TimeSpan.Zero : time);
        }
    }
}
