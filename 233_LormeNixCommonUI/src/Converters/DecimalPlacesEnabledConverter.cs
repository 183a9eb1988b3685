/*
 * Enables a control only when the bound DataType is DataType.Numeric; any other DataType, a null
 * value or a value of another type gives false.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;

namespace LormeNix.Common.UI.Converters
{
    /// <summary>
    /// Will enable the DecimalPlaces control if DataType is DataType.Decimal
    /// </summary>
    public class DecimalPlacesEnabledConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is DataType)
            {
                DataType valueCast = (DataType)value;

                // Only Numeric passes here; Currency, Percentage and every other member return
                // false.
                return (valueCast == DataType.Numeric ? true : false);
            }

            return false;
        }
    }
}
