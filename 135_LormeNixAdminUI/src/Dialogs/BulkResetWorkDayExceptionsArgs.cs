/*
 * Carries the allowed date bounds into the bulk-reset dialog and brings back the chosen range and
 * the list of days off. SetExceptions walks every day from begin to end inclusive and adds it to
 * DaysOff when its weekday flag is true; for a Monday-to-next-Sunday range with only Saturday and
 * Sunday set, two dates are added.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Admin.UI.Dialogs
{
    public sealed class BulkResetWorkDayExceptionsArgs
    {
        private readonly DateTime _minimumDate;
        private readonly DateTime _maximumDate;

        private DateTime _startDate;
        private DateTime _endDate;

        /// <summary>
        /// Never cleared, so each call to SetExceptions appends to the earlier results.
        /// </summary>
        private readonly List<DateTime> _daysOff = new List<DateTime>();

        /// <summary>
        /// The bounds are only stored here; SetExceptions does not check the range against them.
        /// </summary>
        public BulkResetWorkDayExceptionsArgs(DateTime minimumDate, DateTime maximumDate)
        {
            _minimumDate = minimumDate;
            _maximumDate = maximumDate;
        }

        public DateTime MinimumDate { get { return _minimumDate; } }

        public DateTime MaximumDate { get { return _maximumDate; } }

        public DateTime StartDate { get { return _startDate; } }

        public DateTime EndDate { get { return _endDate; } }

        public List<DateTime> DaysOff { get { return _daysOff; } }

        public void SetExceptions(DateTime beginDate, DateTime endDate, bool isSundayOff, bool isMondayOff,
            bool isTuesdayOff, bool isWednesdayOff, bool isThursdayOff, bool isFridayOff,
            bool isSaturdayOff)
        {
            _startDate = beginDate;
            _endDate = endDate;
            var dayOffDictionary = new Dictionary<DayOfWeek, bool>
            {
                { DayOfWeek.Sunday, isSundayOff },
                { DayOfWeek.Monday, isMondayOff },
                { DayOfWeek.Tuesday, isTuesdayOff },
                { DayOfWeek.Wednesday, isWednesdayOff },
                { DayOfWeek.Thursday, isThursdayOff },
                { DayOfWeek.Friday, isFridayOff },
                { DayOfWeek.Saturday, isSaturdayOff }
            };

            // An end date before the begin date adds nothing; the comparison includes the time of
            // day and each step keeps beginDate's time, so the end day is reached only if
            // endDate's time is not earlier.
            for (var indexDay = beginDate; indexDay <= endDate; indexDay = indexDay.AddDays(1))
            {
                if (dayOffDictionary[indexDay.DayOfWeek] == false) continue;
                _daysOff.Add(indexDay);
            }
        }

    }
}
