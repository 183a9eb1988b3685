/*
 * One-way converter that makes an element Visible only for a Calendar whose FacilityType is
 * Manufacturing. Null input, a non-Calendar value or any other facility type collapse it.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using Calendar = LormeNix.Administration.BusinessEntities.Scheduling.Calendar;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

namespace LormeNix.Scheduling.UI.Converters
{
    public sealed class CalendarToFacilityVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;

            Calendar calendar = value as Calendar;

            if (calendar != null)
            {
                // GetValueOrDefault turns a null FacilityType into the enum's default value, which
                // is then compared like any other value.
                if (calendar.FacilityType.GetValueOrDefault() == FacilityTypes.Manufacturing)
                {
                    visibility = Visibility.Visible;
                }
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back through this converter in a two-way binding throws.
            throw new NotSupportedException();
        }
    }
}
