/*
 * Builds a week-range title from two dates, such as "March 28 - April 3, " followed by the year.
 * The end month is named only when it differs, and the start year only when the years differ;
 * wrong inputs give an empty string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Scheduling.UI.Converters
{
    public class WeekViewTitleConverter : OneWayToTargetMultiValueConverter
    {
        #region Methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (values.Length == 2
                && values[0] is DateTime
                && values[1] is DateTime)
            {
                DateTime startDate = ((DateTime)values[0]).Date;
                DateTime endDate = ((DateTime)values[1]).Date;

                // Creating title with the full month name and related year
                stringBuilder.Append(startDate.ToString("MMMM"));
                stringBuilder.Append(" ");
                stringBuilder.Append(startDate.Day);

                // Adding year in the start date if the year(s) are different
                if (startDate.Year != endDate.Year)
                {
                    stringBuilder.Append(", ");
                    stringBuilder.Append(startDate.Year);
                }

                stringBuilder.Append(" - ");

                // Adding month if he start and end month(s) are different
                if (startDate.Month != endDate.Month)
                {
                    stringBuilder.Append(endDate.ToString("MMMM"));
                    stringBuilder.Append(" ");
                }

                stringBuilder.Append(endDate.Day);
                stringBuilder.Append(", ");
                stringBuilder.Append(endDate.Year);
            }

            return stringBuilder.ToString();
        }

        #endregion
    }
}
