using System;

namespace LormeNix.Common.UI.CalendarScheduler
{
    /// <summary>
    /// Date comparisons of the calendar, which shows days whatever their time of day.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>True when both values fall on the same day.</summary>
        public static bool DateEquals(DateTime first, DateTime second)
        {
            return first.Date == second.Date;
        }
    }
}
