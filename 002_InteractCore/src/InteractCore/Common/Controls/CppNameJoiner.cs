/*
 * Builds a contact's sort or display name through a native joiner, handing
 * SafeCall.RunWithFallback the native path first and the managed CsNameJoiner path second. The
 * four public wrappers differ only in which SettingsDB flags they read: the sort or display
 * phone-format setting, plus an order setting. The native path takes two calls, one asking for the
 * joined length and one filling a buffer of that size.
 */
using System.Runtime.InteropServices;
using System.Text;
using Fensatix.Interact.Data.Contacts;
using App;

namespace Fensatix.Interact.CPlusPlus
{
    public static class CppNameJoiner
    {
        /// <summary>
        /// Field order must stay in step with the native struct, because the layout is sequential
        /// and each string is marshalled as a UTF-16 pointer read by position; swapping two fields
        /// would swap those name parts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct NameJoinerParts
        {
            [MarshalAs(UnmanagedType.LPWStr)] public readonly string Prefix;

            [MarshalAs(UnmanagedType.LPWStr)] public readonly string FirstName;

            [MarshalAs(UnmanagedType.LPWStr)] public readonly string MiddleName;

            [MarshalAs(UnmanagedType.LPWStr)] public readonly string LastName;

            [MarshalAs(UnmanagedType.LPWStr)] public readonly string Suffix;

            [MarshalAs(UnmanagedType.LPWStr)] public readonly string Organization;

            [MarshalAs(UnmanagedType.LPWStr)] public readonly string Nickname;

            public NameJoinerParts(CommonContactFormat contact)
            {
                Prefix = contact.Prefix;
                FirstName = contact.FirstName;
                MiddleName = contact.MiddleName;
                LastName = contact.LastName;
                Suffix = contact.Suffix;
                Organization = contact.Organization;
                Nickname = contact.Nickname;
            }
        }

        #region Call into native code

        [DllImport("BelletorCommon.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int NameJoiner_joinSize(NameJoinerParts parts, bool asFirstFirst,
            bool isPhoneFormatRequired,
            [MarshalAs(UnmanagedType.LPWStr)] string defaultPhoneNumber);

        [DllImport("BelletorCommon.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern void NameJoiner_join(NameJoinerParts parts, bool asFirstFirst, bool isPhoneFormatRequired,
            [MarshalAs(UnmanagedType.LPWStr)] string defaultPhoneNumber, StringBuilder buffer, int maxSize);

        #endregion

        #region Public functions

        public static string GetSortStringForLastFirst(CommonContactFormat contact)
        {
            return GetStringForContact(contact, SettingsDB.SortContactsWithPhoneNumberFormat, SettingsDB.SortAsLastFirst);
        }

        public static string GetSortStringForFirstFirst(CommonContactFormat contact)
        {
            return GetStringForContact(contact, SettingsDB.SortContactsWithPhoneNumberFormat, SettingsDB.SortAsFirstFirst);
        }

        public static string GetDisplayStringForLastFirst(CommonContactFormat contact)
        {
            return GetStringForContact(contact, SettingsDB.DisplayContactsWithPhoneNumberFormat, SettingsDB.DisplayAsLastFirst);
        }

        public static string GetDisplayStringForFirstFirst(CommonContactFormat contact)
        {
            return GetStringForContact(contact, SettingsDB.DisplayContactsWithPhoneNumberFormat, SettingsDB.DisplayAsFirstFirst);
        }

        private static string GetStringForContact(CommonContactFormat contact, bool isPhoneFormatRequired, bool isFirstFirst)
        {
            // The last lambda only builds descriptive text, such as the contact's own string
            // followed by ", isPhoneFormatRequired=True, isFirstFirst=False".
            return SafeCall.RunWithFallback<string>("Error in CPP join call"
                , () => NativeForContact(contact, isPhoneFormatRequired, isFirstFirst)
                , () => CsNameJoiner.GetStringForName(contact, isPhoneFormatRequired, isFirstFirst)
                , () => contact + ", isPhoneFormatRequired=" + isPhoneFormatRequired + ", isFirstFirst=" + isFirstFirst);
        }

        private static string NativeForContact(CommonContactFormat contact, bool isPhoneFormatRequired, bool isFirstFirst)
        {
            var cppNameParts = new NameJoinerParts(contact);
            var defaultPhoneNumber = ContactPhoneNumberUtils.FormattedDefaultPhoneNumber(contact);
            // The native signatures take the order flag before the phone-format flag, the reverse
            // of this method's parameters, so the arguments are swapped here and must stay in this
            // order.
            var maxSize1 = NameJoiner_joinSize(cppNameParts, isFirstFirst, isPhoneFormatRequired, defaultPhoneNumber);

            var sb = new StringBuilder(maxSize1);
            // The builder's capacity is the bare reported length, while the native side is told
            // one more; a reported size of 12 is passed as 13.
            NameJoiner_join(cppNameParts, isFirstFirst, isPhoneFormatRequired, defaultPhoneNumber, sb, maxSize1 + 1);

            return sb.ToString();
        }

        #endregion
    }
}
