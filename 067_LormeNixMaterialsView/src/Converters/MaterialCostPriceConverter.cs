/*
 * Formats a cost or price for WPF display and parses edited text back to a float. Convert takes a
 * value paired with a format string, or a bare float shown with two decimals.
 */
using System;

using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Data;

namespace LormeNix.Materials.View.Converters
{
    [Guid("CF9DD5CC-8C8B-4795-8BB2-239136567121")]
    [ValueConversion(typeof(MaterialCostPriceConverter.CostOrPriceFormatPair), typeof(float))]
    public sealed class MaterialCostPriceConverter : IValueConverter
    {
        public sealed class CostOrPriceFormatPair
        {
            public float CostOrPrice { get; private set; }

            public string Format { get; private set; }

            public CostOrPriceFormatPair(float costOrPrice, string format)
            {
                CostOrPrice = costOrPrice;
                Format = format;
            }
        }

        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, 
            CultureInfo culture)
        {
            // Any other input, null included, becomes NaN and so shows as empty text.
            CostOrPriceFormatPair valueAndFormat = !(value is CostOrPriceFormatPair)
                ? new CostOrPriceFormatPair(value is float ? (float)value : float.NaN, "{0:F2}")
                : (CostOrPriceFormatPair)value;

            // NaN and infinities give empty text; 3.456f with "{0:F2}" gives "3.46" in the current
            // culture, not the binding culture.
            return (!float.IsNaN(valueAndFormat.CostOrPrice) && !float.IsInfinity(valueAndFormat.CostOrPrice))
                ? string.Format(valueAndFormat.Format, valueAndFormat.CostOrPrice)
                : String.Empty;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (culture == null)
                throw new ArgumentNullException("culture");

            double result;
            // Text that fails to parse in the binding culture, null included, yields 0.
            if (!double.TryParse((string)value, NumberStyles.Number, culture, out result))
                return default(float);

            // Parsing as double catches out-of-range input: "1e39" returns 0, not infinity.
            return ((result < float.MinValue) || (result > float.MaxValue))
                ? default(float)
                : (float)result;
        }

        #endregion IValueConverter Members
    }
}
