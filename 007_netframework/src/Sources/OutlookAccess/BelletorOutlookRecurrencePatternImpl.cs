/*
 * Exposes an Outlook recurrence pattern through write-only properties, each setter passing its
 * value straight to the wrapped COM object held in one readonly field. Nothing is read back, so
 * callers cannot query the current pattern through this class. Dispose hands the wrapped object to
 * its wrapper's Dispose, so it belongs after the last setter call.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    /// <summary>
    /// Implementation of BelletorOutlookRecurrencePattern to wrap the
    /// Microsoft.Office.Interop.Outlook.RecurrencePattern interface
    /// </summary>
    public class BelletorOutlookRecurrencePatternImpl : BelletorOutlookRecurrencePattern, IDisposable
    {
        /// <summary>
        /// The Outlook RecurrencePattern object
        /// </summary>
        private readonly BelletorOutlook<Microsoft.Office.Interop.Outlook.RecurrencePattern> _pattern;

        #region Properties

        public DateTime StartTime
        {
            set
            {
                _pattern.Object.StartTime = value;
            }
        }

        public DateTime EndTime
        {
            set
            {
                _pattern.Object.EndTime = value;
            }
        }

        public BelletorOutlookRecurrenceType RecurrenceType
        {
            set
            {
                // The value goes through the shared enum mapper instead of a cast, so the two
                // enums need not share numeric values.
                _pattern.Object.RecurrenceType = BelletorOutlookEnumMappers.ConvertRecurrenceType(value);
            }
        }

        public int Occurrences
        {
            set
            {
                _pattern.Object.Occurrences = value;
            }
        }

        public int DayOfMonth
        {
            set
            {
                _pattern.Object.DayOfMonth = value;
            }
        }

        public BelletorOutlookDaysOfWeek DayOfWeekMask
        {
            set
            {
                // A plain cast keeps the underlying integer, so a combined mask passes through bit
                // for bit and is only correct if both enums give each day the same bit.
                _pattern.Object.DayOfWeekMask = (OlDaysOfWeek) value;
            }
        }

        public int MonthOfYear
        {
            set
            {
                _pattern.Object.MonthOfYear = value;
            }
        }
        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Creates this object as a wrapper of the passed Outlook RecurrencePattern Object
        /// </summary>
        internal BelletorOutlookRecurrencePatternImpl(Microsoft.Office.Interop.Outlook.RecurrencePattern pattern)
        {
            // The wrapper created here is owned by this object and disposed in Dispose.
            _pattern = new BelletorOutlook<Microsoft.Office.Interop.Outlook.RecurrencePattern>(pattern);
        }

        /// <summary>
        /// Clean up the resources we received from Outlook
        /// </summary>
        public void Dispose()
        {
            try
            {
                // A COMException raised here is swallowed, so Dispose does not throw for that
                // reason.
                _pattern.Dispose();
            }
            catch (COMException)
            {
                // ignore that
            }
        }

        #endregion Construction / Destruction
    }
}
