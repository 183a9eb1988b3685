/*
 * Passes a WPF multi-binding's values through as a copied array, so a command parameter gets its
 * own array rather than the one the binding hands in; conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class TrackingPointSelectionParameterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values?.Clone();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
