/*
 * Formats a job count into the localized total-jobs text, using 0 for null or non-int values.
 */
using System;
using System.Globalization;
using System.Windows;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI.Converters
{
    public class TotalJobsConverter : OneWayToTargetValueConverter
    {
        /// <summary>
        /// Read once per converter instance and used as the format string, with the count as its
        /// only argument.
        /// </summary>
        readonly string _calendarTotalJobs = LormeNix.Fusion.Resources.Resource.Calendar_Total_Jobs;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int numberOfJobs = 0;
            if (value != null)
            {
                var intValue = value as int?;
                if (intValue.HasValue)
                {
                    numberOfJobs = intValue.Value;
                }
            }

            return string.Format(_calendarTotalJobs, numberOfJobs);
        }
    }
}
