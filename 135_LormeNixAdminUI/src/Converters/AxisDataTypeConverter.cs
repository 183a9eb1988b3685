/*
 * Reads the DataType of a bound AxisDefinition for one-way binding. A null value, or a value of
 * any other type, gives the default AxisDataType.
 */
using LormeNix.Administration.BusinessEntities.Calculations;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Admin.UI.Converters
{
    public class AxisDataTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            AxisDefinition axisDefinition = value as AxisDefinition;
            return axisDefinition is null ? default(AxisDataType) : axisDefinition.DataType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack throws, so a binding that uses this converter must not write back to its
            // source.
            throw new NotImplementedException("Not implemented");
        }
    }
}
