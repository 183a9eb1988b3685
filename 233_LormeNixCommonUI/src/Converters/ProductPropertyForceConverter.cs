/*
 * Adapts ForceConverter to product properties. When the binding's parameter is not already an
 * ExternalUnit<ForceMeasurementUnit>, each call builds one named "decimal-force" from the unit and
 * format that ProductPropertyMeasurementUnitHelper currently returns.
 */
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Foundation.Units.UI;
using LormeNix.Common.UI.Helpers;

namespace LormeNix.Common.UI.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class ProductPropertyForceConverter : ForceConverter
    {
        const string decimalForceName = "decimal-force";

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is ExternalUnit<ForceMeasurementUnit>) return base.Convert(value, targetType, parameter, culture);

            return base.Convert(value, targetType, GetForceUnit(), culture);    
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the area, length and volume converters, this one passes the value to the base
            // unchanged, with no string conversion or StringHelper.ZeroIfEmpty step.
            if (parameter is ExternalUnit<ForceMeasurementUnit>) return base.ConvertBack(value, targetType, parameter, culture);

            return base.ConvertBack(value, targetType, GetForceUnit(), culture);  
        }

        /// <summary>
        /// The unit object is rebuilt on every call, so it follows the helper's current unit and
        /// format.
        /// </summary>
        private ExternalUnit<ForceMeasurementUnit> GetForceUnit()
        {
            return new ExternalUnit<ForceMeasurementUnit>(ProductPropertyForceConverter.decimalForceName,
                ProductPropertyMeasurementUnitHelper.GetForceUnit(), ProductPropertyMeasurementUnitHelper.GetUnitFormat());
        }
    }
}
