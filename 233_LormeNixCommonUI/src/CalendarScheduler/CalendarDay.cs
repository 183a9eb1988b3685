/*
 * Immutable pairing of a DayOfWeek value with a display name, both set once in the constructor and
 * exposed read-only.
 */
using System;

namespace LormeNix.Common.UI.CalendarScheduler
{
    public class CalendarDay
    {
        private readonly DayOfWeek _dayOfWeek;
        private readonly string _dayName;

        public CalendarDay(DayOfWeek dayOfWeek, string dayName)
        {
            _dayOfWeek = dayOfWeek;
            _dayName = dayName;
        }

        public DayOfWeek DayOfWeek { get { return _dayOfWeek; } }

        public string DayName { get { return _dayName; } }
    }
}
