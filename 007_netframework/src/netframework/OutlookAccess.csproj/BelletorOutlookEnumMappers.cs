/*
 * Translates between the program's own Belletor enums and the Outlook interop enums for item
 * types, user property types, meeting status, recurrence type, address entry user type and busy
 * status. Each public Convert overload looks up one of two read-only dictionaries, one per
 * direction, built once when the class is first used. A value without an entry comes back as the
 * target enum cast from -1 instead of throwing, so callers must check for that sentinel. The two
 * dictionaries of each pair are exact mirrors, so converting a value there and back yields the
 * value it started with.
 */
using System;
using System.Collections.Generic;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    /// <summary>
    /// Holds no state besides the dictionaries, so callers need no setup. A duplicate key in any
    /// initializer would throw while the type initializes, and every method here would then fail.
    /// </summary>
    internal static class BelletorOutlookEnumMappers
    {
        /// <summary>
        /// Maps a Belletor item type to Outlook's. For example, AppointmentItem gives
        /// olAppointmentItem, while a value that is not among the eight keys gives
        /// (OlItemType)(-1).
        /// </summary>
        public static Outlook.OlItemType ConvertItemType(BelletorOutlookItemType type)
        {
            // TryGetValue leaves outType at its default when the key is missing. The explicit -1
            // return is what tells callers that no mapping exists, instead of handing back a
            // default value that could be mistaken for a real member.
            if (!A2OItemTypeMap.TryGetValue(type, out Outlook.OlItemType outType))
                return (Outlook.OlItemType)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Reverse of the above. It reads an item type reported by Outlook, such as a folder's
        /// DefaultItemType, and returns the Belletor equivalent, or (BelletorOutlookItemType)(-1)
        /// for an Outlook type with no entry.
        /// </summary>
        public static BelletorOutlookItemType ConvertItemType(Outlook.OlItemType type)
        {
            if (!O2AItemTypeMap.TryGetValue(type, out BelletorOutlookItemType outType))
                return (BelletorOutlookItemType)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Maps a Belletor user property type to Outlook's. The names differ in three places:
        /// Numeric becomes olNumber, Fractional becomes olPercent and KeywordsC becomes olKeywords.
        /// </summary>
        public static Outlook.OlUserPropertyType ConvertUserPropertyType(BelletorOutlookUserPropertyType type)
        {
            if (!A2OUserPropertyTypeMap.TryGetValue(type, out Outlook.OlUserPropertyType outType))
                return (Outlook.OlUserPropertyType)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Outlook-to-Belletor direction of the same fourteen pairs. An Outlook value that is not
        /// listed yields (BelletorOutlookUserPropertyType)(-1).
        /// </summary>
        public static BelletorOutlookUserPropertyType  ConvertUserPropertyType(Outlook.OlUserPropertyType type)
        {
            if (!O2AUserPropertyTypeMap.TryGetValue(type, out BelletorOutlookUserPropertyType outType))
                return (BelletorOutlookUserPropertyType)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Maps a Belletor meeting status to Outlook's. For example, Recieved_and_Canceled becomes
        /// olMeetingReceivedAndCanceled and NonMeeting becomes olNonMeeting.
        /// </summary>
        public static Outlook.OlMeetingStatus ConvertMeetingStatus(BelletorOutlookMeetingStatus type)
        {
            if (!A2OMeetingStatusMap.TryGetValue(type, out Outlook.OlMeetingStatus outType))
                return (Outlook.OlMeetingStatus)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Reverse lookup: olMeetingReceivedAndCanceled comes back as Recieved_and_Canceled, and
        /// any status outside the five keys comes back as (BelletorOutlookMeetingStatus)(-1).
        /// </summary>
        public static BelletorOutlookMeetingStatus ConvertMeetingStatus(Outlook.OlMeetingStatus type)
        {
            if (!O2AMeetingStatusMap.TryGetValue(type, out BelletorOutlookMeetingStatus outType))
                return (BelletorOutlookMeetingStatus)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Maps a Belletor recurrence type to Outlook's. DaiyRecurrence becomes olRecursDaily, and
        /// the two Nth variants map to olRecursMonthNth and olRecursYearNth.
        /// </summary>
        public static Outlook.OlRecurrenceType ConvertRecurrenceType(BelletorOutlookRecurrenceType type)
        {
            if (!A2ORecurrenceTypeMap.TryGetValue(type, out Outlook.OlRecurrenceType outType))
                return (Outlook.OlRecurrenceType)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Reverse of the recurrence mapping over the same six pairs, with
        /// (BelletorOutlookRecurrenceType)(-1) for anything else.
        /// </summary>
        public static BelletorOutlookRecurrenceType ConvertRecurrenceType(Outlook.OlRecurrenceType type)
        {
            if (!O2ARecurrenceTypeMap.TryGetValue(type, out BelletorOutlookRecurrenceType outType))
                return (BelletorOutlookRecurrenceType)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Maps a Belletor address entry user type to Outlook's. Exchange corresponds to
        /// olExchangeUserAddressEntry, not to any of the other Exchange entries, and SMTP
        /// corresponds to olSmtpAddressEntry.
        /// </summary>
        public static Outlook.OlAddressEntryUserType ConvertAddressEntryUserType(BelletorOutlookAddressEntryUserType type)
        {
            if (!A2OAddressEntryUserTypeMap.TryGetValue(type, out Outlook.OlAddressEntryUserType outType))
                return (Outlook.OlAddressEntryUserType)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Reverse of the address entry mapping. An Outlook type outside the eleven keys becomes
        /// (BelletorOutlookAddressEntryUserType)(-1).
        /// </summary>
        public static BelletorOutlookAddressEntryUserType ConvertAddressEntryUserType(Outlook.OlAddressEntryUserType type)
        {
            if (!O2AAddressEntryUserTypeMap.TryGetValue(type, out BelletorOutlookAddressEntryUserType outType))
                return (BelletorOutlookAddressEntryUserType)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Maps a Belletor busy status to Outlook's, for example WorkingElsewhere to
        /// olWorkingElsewhere and OutOfOffice to olOutOfOffice.
        /// </summary>
        public static Outlook.OlBusyStatus ConvertBusyStatus(BelletorOutlookBusyStatus type)
        {
            if (!A2OBusyStatusMap.TryGetValue(type, out Outlook.OlBusyStatus outType))
                return (Outlook.OlBusyStatus)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Reverse busy status lookup over the same five pairs, with
        /// (BelletorOutlookBusyStatus)(-1) for anything unmapped.
        /// </summary>
        public static BelletorOutlookBusyStatus ConvertBusyStatus(Outlook.OlBusyStatus type)
        {
            if (!O2ABusyStatusMap.TryGetValue(type, out BelletorOutlookBusyStatus outType))
                return (BelletorOutlookBusyStatus)(-1);
            else
                return outType;
        }

        /// <summary>
        /// Belletor-to-Outlook item types. The field is typed as IReadOnlyDictionary, so code
        /// reading it here cannot add or change entries. It must list the same pairs as
        /// O2AItemTypeMap, only swapped, for round trips to hold.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookItemType, Outlook.OlItemType> A2OItemTypeMap = new Dictionary<BelletorOutlookItemType, Outlook.OlItemType>()
        {
            { BelletorOutlookItemType.AppointmentItem, Outlook.OlItemType.olAppointmentItem },
            { BelletorOutlookItemType.ContactItem, Outlook.OlItemType.olContactItem },
            { BelletorOutlookItemType.DistributionListItem, Outlook.OlItemType.olDistributionListItem },
            { BelletorOutlookItemType.JournalItem, Outlook.OlItemType.olJournalItem },
            { BelletorOutlookItemType.MailItem, Outlook.OlItemType.olMailItem },
            { BelletorOutlookItemType.NoteItem, Outlook.OlItemType.olNoteItem },
            { BelletorOutlookItemType.PostItem, Outlook.OlItemType.olPostItem },
            { BelletorOutlookItemType.TaskItem, Outlook.OlItemType.olTaskItem },
        };

        /// <summary>
        /// Outlook-to-Belletor item types. A pair added to A2OItemTypeMap needs its mirror here, or
        /// converting the Outlook value back gives the -1 sentinel.
        /// </summary>
        private static readonly IReadOnlyDictionary<Outlook.OlItemType, BelletorOutlookItemType> O2AItemTypeMap = new Dictionary<Outlook.OlItemType, BelletorOutlookItemType>()
        {
            { Outlook.OlItemType.olAppointmentItem, BelletorOutlookItemType.AppointmentItem },
            { Outlook.OlItemType.olContactItem, BelletorOutlookItemType.ContactItem },
            { Outlook.OlItemType.olDistributionListItem, BelletorOutlookItemType.DistributionListItem },
            { Outlook.OlItemType.olJournalItem, BelletorOutlookItemType.JournalItem },
            { Outlook.OlItemType.olMailItem, BelletorOutlookItemType.MailItem },
            { Outlook.OlItemType.olNoteItem, BelletorOutlookItemType.NoteItem },
            { Outlook.OlItemType.olPostItem, BelletorOutlookItemType.PostItem },
            { Outlook.OlItemType.olTaskItem, BelletorOutlookItemType.TaskItem },
        };

        /// <summary>
        /// Fourteen Belletor-to-Outlook user property pairs. Each Outlook value appears once, which
        /// keeps the reverse map a true inverse.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookUserPropertyType, Outlook.OlUserPropertyType> A2OUserPropertyTypeMap = new Dictionary<BelletorOutlookUserPropertyType, Outlook.OlUserPropertyType>()
        {
            { BelletorOutlookUserPropertyType.Combination,     Outlook.OlUserPropertyType.olCombination    },
            { BelletorOutlookUserPropertyType.Currency,        Outlook.OlUserPropertyType.olCurrency       },
            { BelletorOutlookUserPropertyType.DateTime,        Outlook.OlUserPropertyType.olDateTime       },
            { BelletorOutlookUserPropertyType.Duration,        Outlook.OlUserPropertyType.olDuration       },
            { BelletorOutlookUserPropertyType.Enumeration,     Outlook.OlUserPropertyType.olEnumeration    },
            { BelletorOutlookUserPropertyType.Formula,         Outlook.OlUserPropertyType.olFormula        },
            { BelletorOutlookUserPropertyType.Integer,         Outlook.OlUserPropertyType.olInteger        },
            { BelletorOutlookUserPropertyType.KeywordsC,       Outlook.OlUserPropertyType.olKeywords       },
            { BelletorOutlookUserPropertyType.Numeric,         Outlook.OlUserPropertyType.olNumber         },
            { BelletorOutlookUserPropertyType.OutlookInternal, Outlook.OlUserPropertyType.olOutlookInternal },
            { BelletorOutlookUserPropertyType.Fractional,      Outlook.OlUserPropertyType.olPercent        },
            { BelletorOutlookUserPropertyType.SmartFrom,       Outlook.OlUserPropertyType.olSmartFrom      },
            { BelletorOutlookUserPropertyType.Text,            Outlook.OlUserPropertyType.olText           },
            { BelletorOutlookUserPropertyType.YesNo,           Outlook.OlUserPropertyType.olYesNo          },
        };

        /// <summary>
        /// Mirror of A2OUserPropertyTypeMap with keys and values swapped. Mapping two Outlook
        /// values to one Belletor value here would break the round trip for one of them.
        /// </summary>
        private static readonly IReadOnlyDictionary<Outlook.OlUserPropertyType , BelletorOutlookUserPropertyType> O2AUserPropertyTypeMap = new Dictionary<Outlook.OlUserPropertyType, BelletorOutlookUserPropertyType>()
        {
            { Outlook.OlUserPropertyType.olCombination     ,  BelletorOutlookUserPropertyType.Combination },
            { Outlook.OlUserPropertyType.olCurrency        ,  BelletorOutlookUserPropertyType.Currency },
            { Outlook.OlUserPropertyType.olDateTime        ,  BelletorOutlookUserPropertyType.DateTime },
            { Outlook.OlUserPropertyType.olDuration        ,  BelletorOutlookUserPropertyType.Duration },
            { Outlook.OlUserPropertyType.olEnumeration     ,  BelletorOutlookUserPropertyType.Enumeration },
            { Outlook.OlUserPropertyType.olFormula         ,  BelletorOutlookUserPropertyType.Formula },
            { Outlook.OlUserPropertyType.olInteger         ,  BelletorOutlookUserPropertyType.Integer },
            { Outlook.OlUserPropertyType.olKeywords        ,  BelletorOutlookUserPropertyType.KeywordsC },
            { Outlook.OlUserPropertyType.olNumber          ,  BelletorOutlookUserPropertyType.Numeric },
            { Outlook.OlUserPropertyType.olOutlookInternal ,  BelletorOutlookUserPropertyType.OutlookInternal },
            { Outlook.OlUserPropertyType.olPercent         ,  BelletorOutlookUserPropertyType.Fractional },
            { Outlook.OlUserPropertyType.olSmartFrom       ,  BelletorOutlookUserPropertyType.SmartFrom },
            { Outlook.OlUserPropertyType.olText            ,  BelletorOutlookUserPropertyType.Text },
            { Outlook.OlUserPropertyType.olYesNo           ,  BelletorOutlookUserPropertyType.YesNo },
        };

        /// <summary>
        /// The five Belletor-to-Outlook meeting status pairs. Each must have its swapped twin in
        /// O2AMeetingStatusMap.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookMeetingStatus, Outlook.OlMeetingStatus> A2OMeetingStatusMap = new Dictionary<BelletorOutlookMeetingStatus, Outlook.OlMeetingStatus>()
        {
            { BelletorOutlookMeetingStatus.Canceled, Outlook.OlMeetingStatus.olMeetingCanceled },
            { BelletorOutlookMeetingStatus.Meeting, Outlook.OlMeetingStatus.olMeeting },
            { BelletorOutlookMeetingStatus.Received, Outlook.OlMeetingStatus.olMeetingReceived },
            { BelletorOutlookMeetingStatus.Recieved_and_Canceled, Outlook.OlMeetingStatus.olMeetingReceivedAndCanceled },
            { BelletorOutlookMeetingStatus.NonMeeting, Outlook.OlMeetingStatus.olNonMeeting },
        };

        /// <summary>
        /// Mirror of A2OMeetingStatusMap. An Outlook status that is missing here surfaces as the -1
        /// sentinel when read back.
        /// </summary>
        private static readonly IReadOnlyDictionary<Outlook.OlMeetingStatus, BelletorOutlookMeetingStatus> O2AMeetingStatusMap = new Dictionary<Outlook.OlMeetingStatus, BelletorOutlookMeetingStatus>()
        {
            { Outlook.OlMeetingStatus.olMeetingCanceled, BelletorOutlookMeetingStatus.Canceled },
            { Outlook.OlMeetingStatus.olMeeting, BelletorOutlookMeetingStatus.Meeting },
            { Outlook.OlMeetingStatus.olMeetingReceived, BelletorOutlookMeetingStatus.Received },
            { Outlook.OlMeetingStatus.olMeetingReceivedAndCanceled, BelletorOutlookMeetingStatus.Recieved_and_Canceled },
            { Outlook.OlMeetingStatus.olNonMeeting, BelletorOutlookMeetingStatus.NonMeeting },
        };

        /// <summary>
        /// Six Belletor-to-Outlook recurrence pairs, keyed by the Belletor names as spelled,
        /// including DaiyRecurrence.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookRecurrenceType, Outlook.OlRecurrenceType > A2ORecurrenceTypeMap = new Dictionary<BelletorOutlookRecurrenceType, Outlook.OlRecurrenceType>()
        {
            { BelletorOutlookRecurrenceType.DaiyRecurrence, Outlook.OlRecurrenceType.olRecursDaily },
            { BelletorOutlookRecurrenceType.MonthlyRecurrence, Outlook.OlRecurrenceType.olRecursMonthly },
            { BelletorOutlookRecurrenceType.MonthNthRecurrence, Outlook.OlRecurrenceType.olRecursMonthNth },
            { BelletorOutlookRecurrenceType.WeeklyRecurrence, Outlook.OlRecurrenceType.olRecursWeekly },
            { BelletorOutlookRecurrenceType.YearlyRecurrence, Outlook.OlRecurrenceType.olRecursYearly },
            { BelletorOutlookRecurrenceType.YearNthRecurrence, Outlook.OlRecurrenceType.olRecursYearNth },
        };

        /// <summary>
        /// Mirror of A2ORecurrenceTypeMap, used for recurrence types read back from Outlook.
        /// </summary>
        private static readonly IReadOnlyDictionary<Outlook.OlRecurrenceType, BelletorOutlookRecurrenceType > O2ARecurrenceTypeMap = new Dictionary<Outlook.OlRecurrenceType, BelletorOutlookRecurrenceType>()
        {
            { Outlook.OlRecurrenceType.olRecursDaily, BelletorOutlookRecurrenceType.DaiyRecurrence },
            { Outlook.OlRecurrenceType.olRecursMonthly, BelletorOutlookRecurrenceType.MonthlyRecurrence },
            { Outlook.OlRecurrenceType.olRecursMonthNth, BelletorOutlookRecurrenceType.MonthNthRecurrence },
            { Outlook.OlRecurrenceType.olRecursWeekly, BelletorOutlookRecurrenceType.WeeklyRecurrence },
            { Outlook.OlRecurrenceType.olRecursYearly, BelletorOutlookRecurrenceType.YearlyRecurrence },
            { Outlook.OlRecurrenceType.olRecursYearNth, BelletorOutlookRecurrenceType.YearNthRecurrence },
        };

        /// <summary>
        /// Eleven Belletor-to-Outlook address entry user type pairs, covering the Exchange kinds,
        /// Outlook contacts and lists, LDAP, SMTP and other entries.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookAddressEntryUserType, Outlook.OlAddressEntryUserType > A2OAddressEntryUserTypeMap = new Dictionary<BelletorOutlookAddressEntryUserType, Outlook.OlAddressEntryUserType>()
        {
            { BelletorOutlookAddressEntryUserType.ExchangeAgent, Outlook.OlAddressEntryUserType.olExchangeAgentAddressEntry },
            { BelletorOutlookAddressEntryUserType.ExchangeDistributionList, Outlook.OlAddressEntryUserType.olExchangeDistributionListAddressEntry },
            { BelletorOutlookAddressEntryUserType.ExchangeOrganization, Outlook.OlAddressEntryUserType.olExchangeOrganizationAddressEntry },
            { BelletorOutlookAddressEntryUserType.ExchangePublicFolder, Outlook.OlAddressEntryUserType.olExchangePublicFolderAddressEntry },
            { BelletorOutlookAddressEntryUserType.ExchangeRemoteUser, Outlook.OlAddressEntryUserType.olExchangeRemoteUserAddressEntry },
            { BelletorOutlookAddressEntryUserType.Exchange, Outlook.OlAddressEntryUserType.olExchangeUserAddressEntry },
            { BelletorOutlookAddressEntryUserType.OutlookContact, Outlook.OlAddressEntryUserType.olOutlookContactAddressEntry },
            { BelletorOutlookAddressEntryUserType.OutlookDistributionList, Outlook.OlAddressEntryUserType.olOutlookDistributionListAddressEntry },
            { BelletorOutlookAddressEntryUserType.Ldap, Outlook.OlAddressEntryUserType.olLdapAddressEntry },
            { BelletorOutlookAddressEntryUserType.SMTP, Outlook.OlAddressEntryUserType.olSmtpAddressEntry },
            { BelletorOutlookAddressEntryUserType.Other, Outlook.OlAddressEntryUserType.olOtherAddressEntry },
        };
        /// <summary>
        /// Mirror of A2OAddressEntryUserTypeMap. It must hold the same eleven pairs, reversed.
        /// </summary>
        private static readonly IReadOnlyDictionary<Outlook.OlAddressEntryUserType , BelletorOutlookAddressEntryUserType> O2AAddressEntryUserTypeMap = new Dictionary<Outlook.OlAddressEntryUserType, BelletorOutlookAddressEntryUserType>()
        {
            { Outlook.OlAddressEntryUserType.olExchangeAgentAddressEntry,    BelletorOutlookAddressEntryUserType.ExchangeAgent },
            { Outlook.OlAddressEntryUserType.olExchangeDistributionListAddressEntry,    BelletorOutlookAddressEntryUserType.ExchangeDistributionList },
            { Outlook.OlAddressEntryUserType.olExchangeOrganizationAddressEntry,    BelletorOutlookAddressEntryUserType.ExchangeOrganization },
            { Outlook.OlAddressEntryUserType.olExchangePublicFolderAddressEntry,    BelletorOutlookAddressEntryUserType.ExchangePublicFolder },
            { Outlook.OlAddressEntryUserType.olExchangeRemoteUserAddressEntry,    BelletorOutlookAddressEntryUserType.ExchangeRemoteUser },
            { Outlook.OlAddressEntryUserType.olExchangeUserAddressEntry,    BelletorOutlookAddressEntryUserType.Exchange },
            { Outlook.OlAddressEntryUserType.olOutlookContactAddressEntry,    BelletorOutlookAddressEntryUserType.OutlookContact },
            { Outlook.OlAddressEntryUserType.olOutlookDistributionListAddressEntry,    BelletorOutlookAddressEntryUserType.OutlookDistributionList },
            { Outlook.OlAddressEntryUserType.olLdapAddressEntry,    BelletorOutlookAddressEntryUserType.Ldap },
            { Outlook.OlAddressEntryUserType.olSmtpAddressEntry,    BelletorOutlookAddressEntryUserType.SMTP },
            { Outlook.OlAddressEntryUserType.olOtherAddressEntry,    BelletorOutlookAddressEntryUserType.Other },
        };

        /// <summary>
        /// The five Belletor-to-Outlook busy status pairs.
        /// </summary>
        private static readonly IReadOnlyDictionary<BelletorOutlookBusyStatus, Outlook.OlBusyStatus > A2OBusyStatusMap = new Dictionary<BelletorOutlookBusyStatus, Outlook.OlBusyStatus>()
        {
            { BelletorOutlookBusyStatus.Busy, Outlook.OlBusyStatus.olBusy },
            { BelletorOutlookBusyStatus.Free, Outlook.OlBusyStatus.olFree },
            { BelletorOutlookBusyStatus.OutOfOffice, Outlook.OlBusyStatus.olOutOfOffice },
            { BelletorOutlookBusyStatus.Tentative, Outlook.OlBusyStatus.olTentative },
            { BelletorOutlookBusyStatus.WorkingElsewhere, Outlook.OlBusyStatus.olWorkingElsewhere },
        };
        /// <summary>
        /// Mirror of A2OBusyStatusMap, used when reading a busy status from Outlook.
        /// </summary>
        private static readonly IReadOnlyDictionary<Outlook.OlBusyStatus , BelletorOutlookBusyStatus> O2ABusyStatusMap = new Dictionary<Outlook.OlBusyStatus, BelletorOutlookBusyStatus>()
        {
            { Outlook.OlBusyStatus.olBusy,    BelletorOutlookBusyStatus.Busy },
            { Outlook.OlBusyStatus.olFree,    BelletorOutlookBusyStatus.Free },
            { Outlook.OlBusyStatus.olOutOfOffice,    BelletorOutlookBusyStatus.OutOfOffice },
            { Outlook.OlBusyStatus.olTentative,    BelletorOutlookBusyStatus.Tentative },
            { Outlook.OlBusyStatus.olWorkingElsewhere,    BelletorOutlookBusyStatus.WorkingElsewhere },
        };
    }
}
