/*
 * Translates between the library's own Outlook enums and the Outlook interop enums for six kinds
 * of value: item type, user property type, meeting status, recurrence type, address entry user
 * type and busy status. Each kind has a pair of static read-only dictionaries, one per direction,
 * built once when the class is first used. Each kind also has a pair of overloaded Convert methods
 * that look the value up in the matching dictionary. A value with no entry is not an error: it
 * comes back as the target enum cast from -1, so callers must be ready for that value. Adding an
 * enum member means adding it to both dictionaries of its pair, or a round trip loses it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ms = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass",
                     Justification = "This is an implmentation detail")]
    internal static class BelletorOutlookEnumMappers
    {
        /// <summary>
        /// Maps each library item type to its interop counterpart, one entry per member listed
        /// here. The initializer uses indexer assignment, so a key written twice keeps the last
        /// value instead of throwing at type initialization, and the earlier mapping is silently
        /// dropped.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookItemType, ms.OlItemType> A2OItemTypeMap =
            new Dictionary<BelletorOutlookItemType, ms.OlItemType>
            {
                [BelletorOutlookItemType.AppointmentItem] = ms.OlItemType.olAppointmentItem,
                [BelletorOutlookItemType.ContactItem] = ms.OlItemType.olContactItem,
                [BelletorOutlookItemType.DistributionListItem] = ms.OlItemType.olDistributionListItem,
                [BelletorOutlookItemType.JournalItem] = ms.OlItemType.olJournalItem,
                [BelletorOutlookItemType.MailItem] = ms.OlItemType.olMailItem,
                [BelletorOutlookItemType.NoteItem] = ms.OlItemType.olNoteItem,
                [BelletorOutlookItemType.PostItem] = ms.OlItemType.olPostItem,
                [BelletorOutlookItemType.TaskItem] = ms.OlItemType.olTaskItem
            };

        /// <summary>
        /// Exact inverse of A2OItemTypeMap: every value there appears here as a key pointing back,
        /// so converting MailItem to interop and back yields MailItem. Interop item types not
        /// listed fall through to the -1 result.
        /// </summary>
        private static readonly IReadOnlyDictionary<ms.OlItemType, BelletorOutlookItemType> O2AItemTypeMap =
            new Dictionary<ms.OlItemType, BelletorOutlookItemType>
            {
                [ms.OlItemType.olAppointmentItem] = BelletorOutlookItemType.AppointmentItem,
                [ms.OlItemType.olContactItem] = BelletorOutlookItemType.ContactItem,
                [ms.OlItemType.olDistributionListItem] = BelletorOutlookItemType.DistributionListItem,
                [ms.OlItemType.olJournalItem] = BelletorOutlookItemType.JournalItem,
                [ms.OlItemType.olMailItem] = BelletorOutlookItemType.MailItem,
                [ms.OlItemType.olNoteItem] = BelletorOutlookItemType.NoteItem,
                [ms.OlItemType.olPostItem] = BelletorOutlookItemType.PostItem,
                [ms.OlItemType.olTaskItem] = BelletorOutlookItemType.TaskItem
            };

        /// <summary>
        /// Maps the fourteen user property types one to one onto the interop type of the same name
        /// with the ol prefix. The pairing is by name, not by numeric value, so the two enums may
        /// number their members differently.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookUserPropertyType, ms.OlUserPropertyType>
            A2OUserPropertyTypeMap = new Dictionary<BelletorOutlookUserPropertyType, ms.OlUserPropertyType>
            {
                [BelletorOutlookUserPropertyType.Combination] = ms.OlUserPropertyType.olCombination,
                [BelletorOutlookUserPropertyType.Currency] = ms.OlUserPropertyType.olCurrency,
                [BelletorOutlookUserPropertyType.DateTime] = ms.OlUserPropertyType.olDateTime,
                [BelletorOutlookUserPropertyType.Duration] = ms.OlUserPropertyType.olDuration,
                [BelletorOutlookUserPropertyType.Enumeration] = ms.OlUserPropertyType.olEnumeration,
                [BelletorOutlookUserPropertyType.Formula] = ms.OlUserPropertyType.olFormula,
                [BelletorOutlookUserPropertyType.Integer] = ms.OlUserPropertyType.olInteger,
                [BelletorOutlookUserPropertyType.Keywords] = ms.OlUserPropertyType.olKeywords,
                [BelletorOutlookUserPropertyType.Number] = ms.OlUserPropertyType.olNumber,
                [BelletorOutlookUserPropertyType.OutlookInternal] = ms.OlUserPropertyType.olOutlookInternal,
                [BelletorOutlookUserPropertyType.Percent] = ms.OlUserPropertyType.olPercent,
                [BelletorOutlookUserPropertyType.SmartFrom] = ms.OlUserPropertyType.olSmartFrom,
                [BelletorOutlookUserPropertyType.Text] = ms.OlUserPropertyType.olText,
                [BelletorOutlookUserPropertyType.YesNo] = ms.OlUserPropertyType.olYesNo
            };

        /// <summary>
        /// Reverse of A2OUserPropertyTypeMap, key for key. An interop property type absent here
        /// converts to the -1 sentinel.
        /// </summary>
        private static readonly IReadOnlyDictionary<ms.OlUserPropertyType, BelletorOutlookUserPropertyType>
            O2AUserPropertyTypeMap = new Dictionary<ms.OlUserPropertyType, BelletorOutlookUserPropertyType>
            {
                [ms.OlUserPropertyType.olCombination] = BelletorOutlookUserPropertyType.Combination,
                [ms.OlUserPropertyType.olCurrency] = BelletorOutlookUserPropertyType.Currency,
                [ms.OlUserPropertyType.olDateTime] = BelletorOutlookUserPropertyType.DateTime,
                [ms.OlUserPropertyType.olDuration] = BelletorOutlookUserPropertyType.Duration,
                [ms.OlUserPropertyType.olEnumeration] = BelletorOutlookUserPropertyType.Enumeration,
                [ms.OlUserPropertyType.olFormula] = BelletorOutlookUserPropertyType.Formula,
                [ms.OlUserPropertyType.olInteger] = BelletorOutlookUserPropertyType.Integer,
                [ms.OlUserPropertyType.olKeywords] = BelletorOutlookUserPropertyType.Keywords,
                [ms.OlUserPropertyType.olNumber] = BelletorOutlookUserPropertyType.Number,
                [ms.OlUserPropertyType.olOutlookInternal] = BelletorOutlookUserPropertyType.OutlookInternal,
                [ms.OlUserPropertyType.olPercent] = BelletorOutlookUserPropertyType.Percent,
                [ms.OlUserPropertyType.olSmartFrom] = BelletorOutlookUserPropertyType.SmartFrom,
                [ms.OlUserPropertyType.olText] = BelletorOutlookUserPropertyType.Text,
                [ms.OlUserPropertyType.olYesNo] = BelletorOutlookUserPropertyType.YesNo
            };

        /// <summary>
        /// The library's meeting status members reuse the interop names, yet they are distinct enum
        /// types, so conversion still goes through this table rather than a cast. Five statuses are
        /// covered.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookMeetingStatus, ms.OlMeetingStatus>
            A2OMeetingStatusMap = new Dictionary<BelletorOutlookMeetingStatus, ms.OlMeetingStatus>
            {
                [BelletorOutlookMeetingStatus.olMeeting] = ms.OlMeetingStatus.olMeeting,
                [BelletorOutlookMeetingStatus.olMeetingCanceled] = ms.OlMeetingStatus.olMeetingCanceled,
                [BelletorOutlookMeetingStatus.olMeetingReceived] = ms.OlMeetingStatus.olMeetingReceived,
                [BelletorOutlookMeetingStatus.olMeetingReceivedAndCanceled] = ms.OlMeetingStatus.olMeetingReceivedAndCanceled,
                [BelletorOutlookMeetingStatus.olNonMeeting] = ms.OlMeetingStatus.olNonMeeting
            };

        /// <summary>
        /// Mirror of A2OMeetingStatusMap for the interop-to-library direction. Both tables must
        /// hold the same five pairs.
        /// </summary>
        private static readonly IReadOnlyDictionary<ms.OlMeetingStatus, BelletorOutlookMeetingStatus> O2AMeetingStatusMap =
            new Dictionary<ms.OlMeetingStatus, BelletorOutlookMeetingStatus>
            {
                [ms.OlMeetingStatus.olMeeting] = BelletorOutlookMeetingStatus.olMeeting,
                [ms.OlMeetingStatus.olMeetingCanceled] = BelletorOutlookMeetingStatus.olMeetingCanceled,
                [ms.OlMeetingStatus.olMeetingReceived] = BelletorOutlookMeetingStatus.olMeetingReceived,
                [ms.OlMeetingStatus.olMeetingReceivedAndCanceled] = BelletorOutlookMeetingStatus.olMeetingReceivedAndCanceled,
                [ms.OlMeetingStatus.olNonMeeting] = BelletorOutlookMeetingStatus.olNonMeeting
            };

        /// <summary>
        /// Covers six recurrence patterns, and the interop names carry an olRecurs prefix. For
        /// example, Weekly pairs with olRecursWeekly and MonthNth with olRecursMonthNth.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookRecurrenceType, ms.OlRecurrenceType>
            A2ORecurrenceTypeMap = new Dictionary<BelletorOutlookRecurrenceType, ms.OlRecurrenceType>
            {
                [BelletorOutlookRecurrenceType.Daily] = ms.OlRecurrenceType.olRecursDaily,
                [BelletorOutlookRecurrenceType.Monthly] = ms.OlRecurrenceType.olRecursMonthly,
                [BelletorOutlookRecurrenceType.MonthNth] = ms.OlRecurrenceType.olRecursMonthNth,
                [BelletorOutlookRecurrenceType.Weekly] = ms.OlRecurrenceType.olRecursWeekly,
                [BelletorOutlookRecurrenceType.Yearly] = ms.OlRecurrenceType.olRecursYearly,
                [BelletorOutlookRecurrenceType.YearNth] = ms.OlRecurrenceType.olRecursYearNth
            };

        /// <summary>
        /// Inverse of A2ORecurrenceTypeMap. Both must list the same six pairs for a pattern to
        /// survive a round trip.
        /// </summary>
        private static readonly IReadOnlyDictionary<ms.OlRecurrenceType, BelletorOutlookRecurrenceType> O2ARecurrenceTypeMap =
            new Dictionary<ms.OlRecurrenceType, BelletorOutlookRecurrenceType>
            {
                [ms.OlRecurrenceType.olRecursDaily] = BelletorOutlookRecurrenceType.Daily,
                [ms.OlRecurrenceType.olRecursMonthly] = BelletorOutlookRecurrenceType.Monthly,
                [ms.OlRecurrenceType.olRecursMonthNth] = BelletorOutlookRecurrenceType.MonthNth,
                [ms.OlRecurrenceType.olRecursWeekly] = BelletorOutlookRecurrenceType.Weekly,
                [ms.OlRecurrenceType.olRecursYearly] = BelletorOutlookRecurrenceType.Yearly,
                [ms.OlRecurrenceType.olRecursYearNth] = BelletorOutlookRecurrenceType.YearNth
            };

        /// <summary>
        /// Maps eleven address entry user types: the Exchange kinds, the Outlook contact and
        /// distribution list entries, LDAP, SMTP and the other entry type. Each key's value is the
        /// interop member with the same name and an ol prefix.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookAddressEntryUserType, ms.OlAddressEntryUserType>
            A2OAddressEntryUserTypeMap = new Dictionary<BelletorOutlookAddressEntryUserType, ms.OlAddressEntryUserType>
            {
                [BelletorOutlookAddressEntryUserType.ExchangeAgentAddressEntry] = ms.OlAddressEntryUserType.olExchangeAgentAddressEntry,
                [BelletorOutlookAddressEntryUserType.ExchangeDistributionListAddressEntry] = ms.OlAddressEntryUserType.olExchangeDistributionListAddressEntry,
                [BelletorOutlookAddressEntryUserType.ExchangeOrganizationAddressEntry] = ms.OlAddressEntryUserType.olExchangeOrganizationAddressEntry,
                [BelletorOutlookAddressEntryUserType.ExchangePublicFolderAddressEntry] = ms.OlAddressEntryUserType.olExchangePublicFolderAddressEntry,
                [BelletorOutlookAddressEntryUserType.ExchangeRemoteUserAddressEntry] = ms.OlAddressEntryUserType.olExchangeRemoteUserAddressEntry,
                [BelletorOutlookAddressEntryUserType.ExchangeUserAddressEntry] = ms.OlAddressEntryUserType.olExchangeUserAddressEntry,
                [BelletorOutlookAddressEntryUserType.OutlookContactAddressEntry] = ms.OlAddressEntryUserType.olOutlookContactAddressEntry,
                [BelletorOutlookAddressEntryUserType.OutlookDistributionListAddressEntry] = ms.OlAddressEntryUserType.olOutlookDistributionListAddressEntry,
                [BelletorOutlookAddressEntryUserType.LdapAddressEntry] = ms.OlAddressEntryUserType.olLdapAddressEntry,
                [BelletorOutlookAddressEntryUserType.SmtpAddressEntry] = ms.OlAddressEntryUserType.olSmtpAddressEntry,
                [BelletorOutlookAddressEntryUserType.OtherAddressEntry] = ms.OlAddressEntryUserType.olOtherAddressEntry
            };

        /// <summary>
        /// Reverse of A2OAddressEntryUserTypeMap. OtherAddressEntry is an ordinary entry here, so
        /// interop values missing from the table produce the -1 sentinel, not OtherAddressEntry.
        /// </summary>
        private static readonly IReadOnlyDictionary<ms.OlAddressEntryUserType, BelletorOutlookAddressEntryUserType>
            O2AAddressEntryUserTypeMap = new Dictionary<ms.OlAddressEntryUserType, BelletorOutlookAddressEntryUserType>
            {
                [ms.OlAddressEntryUserType.olExchangeAgentAddressEntry] = BelletorOutlookAddressEntryUserType.ExchangeAgentAddressEntry,
                [ms.OlAddressEntryUserType.olExchangeDistributionListAddressEntry] = BelletorOutlookAddressEntryUserType.ExchangeDistributionListAddressEntry,
                [ms.OlAddressEntryUserType.olExchangeOrganizationAddressEntry] = BelletorOutlookAddressEntryUserType.ExchangeOrganizationAddressEntry,
                [ms.OlAddressEntryUserType.olExchangePublicFolderAddressEntry] = BelletorOutlookAddressEntryUserType.ExchangePublicFolderAddressEntry,
                [ms.OlAddressEntryUserType.olExchangeRemoteUserAddressEntry] = BelletorOutlookAddressEntryUserType.ExchangeRemoteUserAddressEntry,
                [ms.OlAddressEntryUserType.olExchangeUserAddressEntry] = BelletorOutlookAddressEntryUserType.ExchangeUserAddressEntry,
                [ms.OlAddressEntryUserType.olOutlookContactAddressEntry] = BelletorOutlookAddressEntryUserType.OutlookContactAddressEntry,
                [ms.OlAddressEntryUserType.olOutlookDistributionListAddressEntry] = BelletorOutlookAddressEntryUserType.OutlookDistributionListAddressEntry,
                [ms.OlAddressEntryUserType.olLdapAddressEntry] = BelletorOutlookAddressEntryUserType.LdapAddressEntry,
                [ms.OlAddressEntryUserType.olSmtpAddressEntry] = BelletorOutlookAddressEntryUserType.SmtpAddressEntry,
                [ms.OlAddressEntryUserType.olOtherAddressEntry] = BelletorOutlookAddressEntryUserType.OtherAddressEntry
            };

        /// <summary>
        /// Maps five busy states: Busy, Free, OutOfOffice, Tentative and WorkingElsewhere.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookBusyStatus, ms.OlBusyStatus> A2OBusyStatusMap =
            new Dictionary<BelletorOutlookBusyStatus, ms.OlBusyStatus>
            {
                [BelletorOutlookBusyStatus.Busy] = ms.OlBusyStatus.olBusy,
                [BelletorOutlookBusyStatus.Free] = ms.OlBusyStatus.olFree,
                [BelletorOutlookBusyStatus.OutOfOffice] = ms.OlBusyStatus.olOutOfOffice,
                [BelletorOutlookBusyStatus.Tentative] = ms.OlBusyStatus.olTentative,
                [BelletorOutlookBusyStatus.WorkingElsewhere] = ms.OlBusyStatus.olWorkingElsewhere
            };

        /// <summary>
        /// Inverse of A2OBusyStatusMap. Keep both in step when a state is added.
        /// </summary>
        private static readonly IReadOnlyDictionary<ms.OlBusyStatus, BelletorOutlookBusyStatus> O2ABusyStatusMap =
            new Dictionary<ms.OlBusyStatus, BelletorOutlookBusyStatus>
            {
                [ms.OlBusyStatus.olBusy] = BelletorOutlookBusyStatus.Busy,
                [ms.OlBusyStatus.olFree] = BelletorOutlookBusyStatus.Free,
                [ms.OlBusyStatus.olOutOfOffice] = BelletorOutlookBusyStatus.OutOfOffice,
                [ms.OlBusyStatus.olTentative] = BelletorOutlookBusyStatus.Tentative,
                [ms.OlBusyStatus.olWorkingElsewhere] = BelletorOutlookBusyStatus.WorkingElsewhere
            };

        /// <summary>
        /// Converts a library item type to the interop one. For example, TaskItem finds olTaskItem
        /// in A2OItemTypeMap and returns it. A value with no entry, such as an out-of-range number
        /// cast to the enum, returns (ms.OlItemType)(-1) instead of throwing.
        /// </summary>
        public static ms.OlItemType ConvertItemType(BelletorOutlookItemType type)
        {
            ms.OlItemType value;
            // TryGetValue leaves value at its default when the key is missing. The conditional
            // therefore discards that default and substitutes -1, so a miss cannot pass for
            // whatever member has the default value.
            return A2OItemTypeMap.TryGetValue(type, out value) ? value : (ms.OlItemType)(-1);
        }

        /// <summary>
        /// Converts an interop item type to the library one;
        /// BelletorOutlookFolderImpl.DefaultItemType calls it, for example. olMailItem gives
        /// MailItem, and anything unmapped gives (BelletorOutlookItemType)(-1).
        /// </summary>
        public static BelletorOutlookItemType ConvertItemType(ms.OlItemType type)
        {
            BelletorOutlookItemType value;
            return O2AItemTypeMap.TryGetValue(type, out value) ? value : (BelletorOutlookItemType)(-1);
        }

        /// <summary>
        /// Does the same lookup against A2OUserPropertyTypeMap. Currency becomes olCurrency, and
        /// unmapped values become the -1 cast.
        /// </summary>
        public static ms.OlUserPropertyType ConvertUserPropertyType(BelletorOutlookUserPropertyType type)
        {
            ms.OlUserPropertyType value;
            return A2OUserPropertyTypeMap.TryGetValue(type, out value) ? value : (ms.OlUserPropertyType)(-1);
        }

        /// <summary>
        /// Reads O2AUserPropertyTypeMap, so olYesNo returns YesNo, and a missing key returns
        /// (BelletorOutlookUserPropertyType)(-1).
        /// </summary>
        public static BelletorOutlookUserPropertyType ConvertUserPropertyType(ms.OlUserPropertyType type)
        {
            BelletorOutlookUserPropertyType value;
            return O2AUserPropertyTypeMap.TryGetValue(type, out value) ? value : (BelletorOutlookUserPropertyType)(-1);
        }

        /// <summary>
        /// Looks up A2OMeetingStatusMap. The library's olMeetingCanceled returns the interop
        /// olMeetingCanceled, and a missing key returns the -1 cast.
        /// </summary>
        public static ms.OlMeetingStatus ConvertMeetingStatus(BelletorOutlookMeetingStatus type)
        {
            ms.OlMeetingStatus value;
            return A2OMeetingStatusMap.TryGetValue(type, out value) ? value : (ms.OlMeetingStatus)(-1);
        }

        /// <summary>
        /// Converts an interop meeting status to the library one through O2AMeetingStatusMap, with
        /// the same -1 fallback.
        /// </summary>
        public static BelletorOutlookMeetingStatus ConvertMeetingStatus(ms.OlMeetingStatus type)
        {
            BelletorOutlookMeetingStatus value;
            return O2AMeetingStatusMap.TryGetValue(type, out value) ? value : (BelletorOutlookMeetingStatus)(-1);
        }

        /// <summary>
        /// Maps a library recurrence pattern to the interop one; YearNth becomes olRecursYearNth,
        /// for example. Unknown input returns the -1 cast.
        /// </summary>
        public static ms.OlRecurrenceType ConvertRecurrenceType(BelletorOutlookRecurrenceType type)
        {
            ms.OlRecurrenceType value;
            return A2ORecurrenceTypeMap.TryGetValue(type, out value) ? value : (ms.OlRecurrenceType)(-1);
        }

        /// <summary>
        /// olRecursDaily returns Daily. An interop value missing from O2ARecurrenceTypeMap returns
        /// (BelletorOutlookRecurrenceType)(-1).
        /// </summary>
        public static BelletorOutlookRecurrenceType ConvertRecurrenceType(ms.OlRecurrenceType type)
        {
            BelletorOutlookRecurrenceType value;
            return O2ARecurrenceTypeMap.TryGetValue(type, out value) ? value : (BelletorOutlookRecurrenceType)(-1);
        }

        /// <summary>
        /// Looks up A2OAddressEntryUserTypeMap, so SmtpAddressEntry gives olSmtpAddressEntry, and
        /// unknown input gives the -1 cast.
        /// </summary>
        public static ms.OlAddressEntryUserType ConvertAddressEntryUserType(BelletorOutlookAddressEntryUserType type)
        {
            ms.OlAddressEntryUserType value;
            return A2OAddressEntryUserTypeMap.TryGetValue(type, out value) ? value : (ms.OlAddressEntryUserType)(-1);
        }

        /// <summary>
        /// olExchangeUserAddressEntry gives ExchangeUserAddressEntry. Unmapped interop types return
        /// the -1 cast, not OtherAddressEntry.
        /// </summary>
        public static BelletorOutlookAddressEntryUserType ConvertAddressEntryUserType(ms.OlAddressEntryUserType type)
        {
            BelletorOutlookAddressEntryUserType value;
            return O2AAddressEntryUserTypeMap.TryGetValue(type, out value) ? value : (BelletorOutlookAddressEntryUserType)(-1);
        }

        /// <summary>
        /// Converts a library busy status to the interop one, such as Tentative to olTentative,
        /// with the -1 fallback.
        /// </summary>
        public static ms.OlBusyStatus ConvertBusyStatus(BelletorOutlookBusyStatus type)
        {
            ms.OlBusyStatus value;
            return A2OBusyStatusMap.TryGetValue(type, out value) ? value : (ms.OlBusyStatus)(-1);
        }

        /// <summary>
        /// Converts an interop busy status back to the library enum through O2ABusyStatusMap;
        /// olOutOfOffice gives OutOfOffice.
        /// </summary>
        public static BelletorOutlookBusyStatus ConvertBusyStatus(ms.OlBusyStatus type)
        {
            BelletorOutlookBusyStatus value;
            return O2ABusyStatusMap.TryGetValue(type, out value) ? value : (BelletorOutlookBusyStatus)(-1);
        }
    }
}
