using System;
using System.Diagnostics;
using System.Windows.Forms;
using GlobalResources = OutlookPresenceSyncAddIn.Properties.Resources;

namespace OutlookAddins
{
    /// <summary>
    /// Logging and error reporting for the add-in: messages go to the trace listeners, failures are also shown to the user.
    /// </summary>
    public static class AddInHandler
    {
        private const string Category = "PresenceSync";

        public static void Debug(string message)
        {
            Write("Debug", message);
        }

        public static void Info(string message)
        {
            Write("Info", message);
        }

        public static void Warn(string message)
        {
            Write("Warn", message);
        }

        /// <summary>
        /// Logs the exception and tells the user about it.
        /// </summary>
        public static void HandleException(Exception exception)
        {
            HandleExceptionNoMessageBox(exception);
            MessageBox.Show(exception.Message, GlobalResources.FensatixPresenceGroupCaption);
        }

        /// <summary>
        /// Logs the exception only, for places where a message box can not or need not be shown.
        /// </summary>
        public static void HandleExceptionNoMessageBox(Exception exception)
        {
            Write("Error", exception.ToString());
        }

        private static void Write(string level, string message)
        {
            Trace.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level}: {message}", Category);
        }
    }
}
