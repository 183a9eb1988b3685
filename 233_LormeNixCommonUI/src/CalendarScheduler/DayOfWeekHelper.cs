using System;
using System.Globalization;

namespace LormeNix.Common.UI.CalendarScheduler
{
    /// <summary>
    /// Names and order of the days of the week for the calendar's column headers.
    /// </summary>
    public static class DayOfWeekHelper
    {
        // 2006-01-01 was a Sunday, so adding the day number gives a date on that weekday.
        private static readonly DateTime KnownSunday = new DateTime(2006, 1, 1);

        /// <summary>
        /// The day's name in the current culture with a date format such as "dddd" (Monday) or
        /// "ddd" (Mon).
        /// </summary>
        public static string ToString(DayOfWeek day, string format)
        {
            return KnownSunday.AddDays((int)day).ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>The day after the given one; Saturday is followed by Sunday.</summary>
        public static DayOfWeek GetNextDay(DayOfWeek day)
        {
            return (DayOfWeek)(((int)day + 1) % 7);
        }
    }
}
