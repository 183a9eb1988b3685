/*
 * Converts topographic factor wind properties to text by showing only the factor with two
 * decimals. Any other value or target type falls back to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using LormeNix.Foundation.Units.Common;

using static LormeNix.BuildingCode.NorthAmerica.DisplayBuildingCodeSettingsCA;

namespace LormeNix.BuildingCode.NorthAmerica
{
    internal class TopographicFactorWindTypeConverterCA : TypeConverter
    {
        #region TypeConveter overrides

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null value fails the type test, so it goes to the base converter rather than to
            // the empty string result below.
            if (value is TopographicFactorWindProperties && destinationType == typeof(string))
            {
                TopographicFactorWindProperties properties = (TopographicFactorWindProperties)value;
                return this.ConvertToString(properties);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion

        #region Utility methods
        private string ConvertToString(TopographicFactorWindProperties input)
        {
            if (input == null)
            {
                return string.Empty;
            }
            // No culture is passed, so the current culture sets the decimal separator; for
            // example, 1.234 gives "1.23" and 1 gives "1.00".
            return string.Format("{0:0.00}", input.TopographicFactorWind);
        }
        #endregion
    }
}
