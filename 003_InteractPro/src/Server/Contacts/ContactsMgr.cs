/*
 * Defines small predicate objects and an activity enum nested in ContactsMgr. Each matcher holds a
 * target value and exposes one bool method that tests a single item, so an instance can be passed
 * as a predicate when filtering collections of ContactControlProxy or Outlook account data. The
 * extension matchers compare strings with ordinal, case-sensitive == equality. The park-notify
 * variants also require the proxy's IsParkNotify flag.
 */
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Utility;
using OutlookAccess;
using OutlookAccess.Contacts;
using System.Windows;
using Fensatix.CSharpErrorReporting;
using Fensatix.Interact.Data.OpenLdap;
using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.Server.Login;
using Fensatix.Interact.UI;
using Fensatix.Interact.Utility;
using Analytics.Events.Global.Productivity;
using OpenLdapAccess;

namespace Fensatix.Interact.Data.Contacts
{
    public partial class ContactsMgr : UserSource, ContactInfoSource, ContactImporterExporter
    {
        private sealed partial class AccountFilter
        {
            /// <summary>
            /// Matches purely on Id equality, so two account objects with the same Id are treated
            /// as the same account.
            /// </summary>
            internal bool MatchesAccount(OutlookSourceAccountData outlookAccount)
            {
                return outlookAccount.Id == account.Id;
            }
        }

        private sealed class ExtensionSystemMatcher
        {
            /// <summary>
            /// Compared with ==, so null here matches only proxies whose extension is also null.
            /// </summary>
            public string targetName;

            internal bool MatchesSystemExtName(ContactControlProxy proxy)
            {
                // A proxy with no SystemExt yields a null name instead of throwing, which then
                // matches only a null targetName.
                SystemExt systemExt = proxy.SystemExt;
                string name = systemExt == null ? null : systemExt.Extension;
                return name == targetName;
            }
        }

        private sealed class UserNameFilter
        {
            public string targetName;

            /// <summary>
            /// Compares the user's Extension rather than any name field, treating a missing User as
            /// a null extension.
            /// </summary>
            internal bool MatchesUserName(ContactControlProxy proxy)
            {
                User user = proxy.User;
                string name = user == null ? null : user.Extension;
                return name == targetName;
            }
        }

        private sealed class ParkNotifyExtensionMatcher
        {
            public string targetName;

            /// <summary>
            /// Needs both an extension equal to targetName and IsParkNotify true; for example, an
            /// equal extension with IsParkNotify false returns false.
            /// </summary>
            internal bool MatchesSystemExtNameOrProxy(ContactControlProxy proxy)
            {
                SystemExt systemExt = proxy.SystemExt;
                string name = systemExt == null ? null : systemExt.Extension;
                if (name == targetName)
                {
                    return proxy.IsParkNotify;
                }
                return false;
            }
        }

        private sealed class ParkNotifyUserMatcher
        {
            public string targetName;

            /// <summary>
            /// Same as the SystemExt variant but reads the extension from proxy.User, again
            /// requiring IsParkNotify as well.
            /// </summary>
            internal bool MatchesUserNameOrProxy(ContactControlProxy proxy)
            {
                User user = proxy.User;
                string name = user == null ? null : user.Extension;
                if (name == targetName)
                {
                    return proxy.IsParkNotify;
                }
                return false;
            }
        }

        public enum ActivityType
        {
            Server,
            Outlook,
            DownloadingServerContacts,
            DownloadingOutlookContacts,
            SyncStarted,
            SyncCompleted,
            SyncFailed,
            SyncCancelled
        }
    }
}
