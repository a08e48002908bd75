using Fensatix.Interact.Data.Outlook;

namespace Fensatix.Interact.Data.Contacts
{
    /// <summary>
    /// What the account settings form and the account listings read off a source account beyond its plain fields.
    /// </summary>
    public static class SourceAccountExtensions
    {
        extension(ReadonlySourceAccountData account)
        {
            /// <summary>
            /// The account is connected: its contacts are in use as a contact source.
            /// </summary>
            public bool IsConnectAccount => account.UseAsContactSource;

            /// <summary>
            /// The account was added on another device.
            /// </summary>
            public bool IsAnotherAccount => !account.IsAContactSourceFromThisDevice;

            /// <summary>
            /// The account holds the contacts read from Outlook.
            /// </summary>
            public bool IsOutlookAccount => account is OutlookSourceAccountData;

            /// <summary>
            /// The account of the contacts the user creates by hand.
            /// </summary>
            public bool IsDefaultAccount => account.IsFensatixBased();
        }

        public static bool IsForeign(this ReadonlySourceAccountData account)
        {
            return !account.IsAContactSourceFromThisDevice;
        }

        public static bool IsAd(this ReadonlySourceAccountData account)
        {
            return account.Group == ContactGroup.Enterprise;
        }

        public static string GetDisplayName(this ReadonlySourceAccountData account)
        {
            return account.SourceName;
        }

        public static string GetExternalName(this ReadonlySourceAccountData account)
        {
            return string.IsNullOrEmpty(account.DeviceName) ? account.SourceName : account.DeviceName;
        }

        public static string GetFriendlyDescription(this ReadonlySourceAccountData account)
        {
            return string.IsNullOrEmpty(account.DeviceNameDescription)
                ? ContactUtils.GetDeviceShortNameForAccount(account)
                : account.DeviceNameDescription;
        }

        /// <summary>
        /// Where the account was added from: Outlook, or the device that added it.
        /// </summary>
        public static string AddedFrom(this ReadonlySourceAccountData account)
        {
            return account.IsOutlookAccount
                ? Fensatix.Interact.Properties.Resources.Outlook
                : ContactUtils.GetDeviceShortNameForAccount(account);
        }
    }
}
