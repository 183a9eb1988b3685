/*
 * Adapts LengthConverter to product properties. When the binding's parameter is not already an
 * ExternalUnit<LengthMeasurementUnit>, each call builds one named "decimal-length" from the unit
 * and format that ProductPropertyMeasurementUnitHelper returns at that moment.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Units.UI;
using LormeNix.Common.UI.Helpers;

namespace LormeNix.Common.UI.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class ProductPropertyLengthConverter : LengthConverter
    {
        const string decimalLengthName = "decimal-length";

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is ExternalUnit<LengthMeasurementUnit>) return base.Convert(value, targetType, parameter, culture);

            return base.Convert(value, targetType, GetLengthUnit(), culture);    
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value.ToString() needs a non-null value. The text passes through
            // StringHelper.ZeroIfEmpty before the base parse, and the unit is chosen the same way
            // as in Convert.
            var valueAsString = StringHelper.ZeroIfEmpty(value.ToString());
            
            if (parameter is ExternalUnit<LengthMeasurementUnit>) return base.ConvertBack(valueAsString, targetType, parameter, culture);

            return base.ConvertBack(valueAsString, targetType, GetLengthUnit(), culture);  
        }

        /// <summary>
        /// A new unit object is built on every call, so it reflects whatever the helper returns at
        /// the time of each conversion.
        /// </summary>
        private ExternalUnit<LengthMeasurementUnit> GetLengthUnit()
        {
            return new ExternalUnit<LengthMeasurementUnit>(ProductPropertyLengthConverter.decimalLengthName,
                ProductPropertyMeasurementUnitHelper.GetLengthUnit(), ProductPropertyMeasurementUnitHelper.GetUnitFormat());
        }
    }
}
