/*
 * Lets callers configure an Outlook recurrence pattern through write-only properties that forward
 * each value directly to the wrapped RecurrencePattern. Values cannot be read back here. The
 * recurrence type goes through an enum mapper, while the day-of-week mask is cast numerically.
 * Dispose ignores COM failures raised after the owning item has been deleted.
 */
#region Using Directives

using System;
using Microsoft.Office.Interop.Outlook;

#endregion

namespace OutlookAccess
{
    public class BelletorOutlookRecurrencePatternImpl : BelletorOutlookRecurrencePattern, IDisposable
    {
        #region Data

        private readonly BelletorOutlook<RecurrencePattern> _pattern;

        #endregion

        #region Constructor

        internal BelletorOutlookRecurrencePatternImpl(RecurrencePattern pattern)
        {
            _pattern = new BelletorOutlook<RecurrencePattern>(pattern);
        }

        #endregion

        #region Properties

        public DateTime StartTime
        {
            set { _pattern.Object.StartTime = value; }
        }

        public DateTime EndTime
        {
            set { _pattern.Object.EndTime = value; }
        }

        public BelletorOutlookRecurrenceType RecurrenceType
        {
            // Translated by BelletorOutlookEnumMappers rather than cast, so this enum's numeric
            // values need not match Outlook's.
            set { _pattern.Object.RecurrenceType = BelletorOutlookEnumMappers.ConvertRecurrenceType(value); }
        }

        public int Occurrences
        {
            // Forwarded unchecked; Outlook decides which values it accepts.
            set { _pattern.Object.Occurrences = value; }
        }

        public int DayOfMonth
        {
            set { _pattern.Object.DayOfMonth = value; }
        }

        public BelletorOutlookDaysOfWeek DayOfWeekMask
        {
            // A direct numeric cast keeps combined flags intact, so Monday combined with Wednesday
            // reaches Outlook with the same bits; this only works while the values of
            // BelletorOutlookDaysOfWeek equal those of OlDaysOfWeek.
            set { _pattern.Object.DayOfWeekMask = (OlDaysOfWeek) value; }
        }

        public int MonthOfYear
        {
            // Passed to Outlook as a plain integer with no range check here.
            set { _pattern.Object.MonthOfYear = value; }
        }

        #endregion

        #region Public Interface Method

        public void Dispose()
        {
            try
            {
                // Only COMException is swallowed; any other exception from disposal still
                // propagates.
                _pattern.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                /* do not pass this exception if the pattern is not valid anymore
                   because the item has been deleted meanwhile. this happens often
                   on linux platforms and do no real harm for the system.
                 */
            }
        }

        #endregion
    }
}
