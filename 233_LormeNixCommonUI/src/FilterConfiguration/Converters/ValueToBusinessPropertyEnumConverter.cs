/*
 * Converts between a filter value stored as a string and the enum member of the filter's business
 * property. Convert expects the string in values[0] and the QueryFilter in values[1]; ConvertBack
 * returns the enum's integer as text for the first binding and null for the second.
 */
namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessManagers.FilterConfiguration;
    using LormeNix.Common.BusinessEntities.FilterConfiguration;

    public class ValueToBusinessPropertyEnumConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] is string && values[1] is QueryFilter)
            {
                string value = (string)values[0];
                QueryFilter queryFilter = (QueryFilter)values[1];

                Type enumType = MetadataHelper.GetEnumType(queryFilter.BusinessProperty);
                if (enumType != null && !string.IsNullOrEmpty(value))
                {
                    // Enum.Parse accepts a member name or a numeric string; an unknown name throws
                    // ArgumentException.
                    return Enum.Parse(enumType, value);
                }
            }

            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value.GetType().IsEnum)
            {
                // Example: a member whose underlying value is 2 goes back as "2", which Enum.Parse
                // in Convert turns into the same member.
                return new object[] { System.Convert.ToInt32(value).ToString(), null };
            }

            return new object[] { DependencyProperty.UnsetValue, null };
        }
    }
}
