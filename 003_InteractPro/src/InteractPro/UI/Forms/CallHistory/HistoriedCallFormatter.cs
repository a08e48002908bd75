using System;
using System.Drawing;
using System.Globalization;

using Fensatix.Interact.Phone;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI.Framework.CallHistory
{
    /// <summary>
    /// Text and pictures of a call history entry as the details form shows them
    /// </summary>
    public static class HistoriedCallFormatter
    {
        /// <summary>
        /// The number the call was placed to
        /// </summary>
        public static string GetSoughtNumber(HistoriedCall call)
        {
            return PhoneNumberUtils.FormatStandardInternalNumber(call.DNISNum);
        }

        /// <summary>
        /// The party the call was handed on to, when it was
        /// </summary>
        public static string GetTransferNumber(HistoriedCall call)
        {
            return string.IsNullOrEmpty(call.HandledBy) ? string.Empty : PhoneNumberUtils.FormatStandardInternalNumber(call.HandledBy);
        }

        public static string FormatTime(DateTime time)
        {
            return time.ToString("g", CultureInfo.CurrentCulture);
        }

        public static Image GetDirectionImage(HistoriedCall call)
        {
            return CallHistoryInfoProvider.GetCallStateImage(call);
        }
    }
}
