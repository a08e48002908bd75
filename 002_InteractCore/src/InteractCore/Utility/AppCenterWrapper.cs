using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Utility;

namespace Fensatix.Interact.Utility
{
    /// <summary>
    /// Reports exceptions the application caught and handled.  They are written to the application log with
    /// the place they happened and any extra data.
    /// </summary>
    public static class AppCenterWrapper
    {
        public static void TrackHandledException(Exception exception, string name, IDictionary<string, string> data = null)
        {
            if (exception == null)
            {
                return;
            }

            string details = data == null || data.Count == 0
                ? string.Empty
                : " [" + string.Join(", ", data.Select(pair => pair.Key + "=" + pair.Value)) + "]";
            Trace.Instance.TraceError(string.Format("Handled exception in {0}{1}", name ?? "(unknown)", details), exception);
        }
    }
}
