using System;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI;

namespace Singletons
{
    // Static forwarders of the account listing controls.

    /// <summary>control.GetAccountAvailabilityMessage(), a protected member of the account listing controls</summary>
    internal static class AvailabilityTextProvider
    {
        private static readonly System.Reflection.MethodInfo method = typeof(ForeignAccountListingControl).GetMethod(
            "GetAccountAvailabilityMessage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);

        public static string GetText(ForeignAccountListingControl control)
        {
            return (string)method.Invoke(control, null);
        }
    }

    /// <summary>The account listing's mouse hook-up and the names it shows of an account</summary>
    internal static class Helper
    {
        /// <summary>control.LinkClicked += handler (a click on the link's text)</summary>
        public static void HandleMouse(ClickableLabel control, EventHandler handler)
        {
            control.LinkClicked += handler;
        }

        /// <summary>account.SourceName</summary>
        public static string GetContactName(ReadonlySourceAccountData account)
        {
            return account.SourceName;
        }

        /// <summary>the device an account was added from, as the user reads it</summary>
        public static string ContactSourceName(ReadonlySourceAccountData account)
        {
            if (!string.IsNullOrEmpty(account.DeviceNameDescription))
            {
                return account.DeviceNameDescription;
            }
            return string.IsNullOrEmpty(account.DeviceName) ? account.SourceName : account.DeviceName;
        }
    }

    /// <summary>provider.GetAccountAvailabilityMessage(account)</summary>
    internal static class InUseTimeoutControl
    {
        public static string GetAccountAvailabilityMessage(ContactSourceAccountProvider provider, ReadonlySourceAccountData account)
        {
            if (provider == null || account == null)
            {
                return string.Empty;
            }
            return provider.GetAccountAvailabilityMessage(account);
        }
    }

    /// <summary>Which account listings show the "from device" line and the "share from" link</summary>
    internal static class AccessFilters
    {
        /// <summary>account.SharedGlobally</summary>
        public static bool IsCallFromShareable(ReadonlySourceAccountData account)
        {
            return account != null && account.SharedGlobally;
        }

        /// <summary>account.VisibleLocally</summary>
        public static bool IsLocalAccountListingControl(ReadonlySourceAccountData account)
        {
            return account != null && account.VisibleLocally;
        }
    }

    /// <summary>ThreadPool.QueueUserWorkItem(callback, name)</summary>
    internal static class WorkQueue
    {
        public static void Enqueue(WaitCallback callback, string name)
        {
            ThreadPool.QueueUserWorkItem(callback, name);
        }
    }

    /// <summary>control.ExecuteOnUiThread(action): runs the action on the control's thread</summary>
    internal static class UiThreadExecution
    {
        public static void ExecuteOnUiThread(this Control control, Action action)
        {
            if (control.IsHandleCreated && control.InvokeRequired)
            {
                control.BeginInvoke(action);
                return;
            }
            action();
        }
    }
}
