/*
 * Formats a double, float or decimal as a number with a fixed count of decimals followed by the
 * culture's percent sign. It also parses such strings back into a rounded double. The parameter
 * sets the decimals: null means 2, and a negative or non-int value is rejected. Every failure in
 * either direction becomes UnsetValue, and IsPercent uses that to test whether a string parses.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    public class PercentageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                int precision = VerifyPrecisionParameter(parameter);

                if (value == null)
                {
                    throw new ArgumentNullException("Value to convert can't be null!");
                }

                if (!(value is double) && !(value is float) && !(value is decimal))
                {
                    throw new ArgumentException("Value can only be float or double or decimal!");
                }

                // For precision 2 the format becomes "{0:0.00}{1}", so 0.5 is shown as 0.50
                // followed by the percent sign. The number is not multiplied by 100. Precision 0
                // gives "{0:0.}", which prints no decimals.
                StringBuilder format = new StringBuilder("{0:0.");

                for (int i = 0; i < precision; ++i)
                {
                    format.Append('0');
                }

                format.Append("}{1}");

                return string.Format(format.ToString(), value, culture.NumberFormat.PercentSymbol);
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertFromPercentageString(value, parameter, culture);
        }

        /// <summary>
        /// A null parameter is treated as 2; a boxed long or a string throws, because only int
        /// passes the type check.
        /// </summary>
        private int VerifyPrecisionParameter(Object parameter)
        {
            if(parameter == null)
            {
                parameter = 2;
            }

            if(!(parameter is int))
            {
                throw new ArgumentException("Parameter has to be an integer value!");
            }

            int precision = (int)parameter;
            if (precision < 0)
            {
                throw new ArgumentException("Precision has to be greater than or equal to 0");
            }

            return precision;
        }

        private Object ConvertFromPercentageString(Object value, Object parameter, CultureInfo culture)
        {
            try
            {
                int precision = VerifyPrecisionParameter(parameter);
                String txtValue = value as String;

                if (value == null)
                {
                    throw new ArgumentNullException("Value to convert can't be null!");
                }

                if(txtValue == null)
                {
                    throw new ArgumentException("Value has to be a string");
                }

                // The sign is stripped only when its first occurrence is the last character. "12%"
                // parses as 12, but "%12" keeps the sign, fails to parse, and yields UnsetValue.
                int index = txtValue.IndexOf(culture.NumberFormat.PercentSymbol);

                if(index == (txtValue.Length - 1))
                {
                    txtValue = txtValue.Replace(culture.NumberFormat.PercentSymbol, String.Empty);
                }

                // Rounds to the precision with midpoints away from zero; for example, "0.125%"
                // with precision 2 gives 0.13.
                return Math.Round(Double.Parse(StringHelper.ZeroIfEmpty(txtValue)), precision, MidpointRounding.AwayFromZero);
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public Boolean IsPercent(Object value, Object parameter, CultureInfo culture)
        {
            return !(ConvertFromPercentageString(value, parameter, culture) == DependencyProperty.UnsetValue);
        }
    }
}
