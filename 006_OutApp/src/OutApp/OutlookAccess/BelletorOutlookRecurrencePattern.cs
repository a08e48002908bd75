/*
 * Write-only recurrence settings: time range, recurrence type, occurrence count, day of month,
 * weekday mask and month of year.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookRecurrencePattern : IDisposable {
    DateTime StartTime { set; }

    DateTime EndTime { set; }

    BelletorOutlookRecurrenceType RecurrenceType { set; }

    int Occurrences { set; }

    int DayOfMonth { set; }

    BelletorOutlookDaysOfWeek DayOfWeekMask { set; }

    int MonthOfYear { set; }
  }
}
