/*
 * Flags dates that fall outside a facility's work days. It expects exactly two values, a DateTime
 * and a facility calendar. The date-resolution utility checks the date against the calendar's
 * facility id and work-day schedule id. Any other shape of input yields false.
 */
using System;
using System.Globalization;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    public sealed class IsWorkDayExceptionConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;
            if (values.Length == 2)
            {
                var value = values[0];
                if (value is DateTime)
                {
                    var date = (DateTime)value;

                    var calendar = values[1] as FacilityCalendar;
                    if (calendar != null)
                    {
                        // The utility's work-day answer is negated, so a non-work day such as a
                        // holiday gives true.
                        result = !DateResolutionUtilities.Instance.IsWorkDay(date, calendar.FacilitiesId, calendar.WorkDayScheduleId);
                    }
                }
            }
            return result;
        }
    }
}
