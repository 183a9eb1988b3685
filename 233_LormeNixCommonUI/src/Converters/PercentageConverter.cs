/*
 * Shows numbers as percentages with two decimals and parses edited text back into a fraction.
 * Convert accepts a decimal, double, float, int or numeric text and formats it with "P2", which
 * multiplies by 100. ConvertBack divides typed percentages by 100, so 0.125 displays as 12.50% and
 * entering "12.5%" stores 0.125. Unrecognised input yields DependencyProperty.UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Common.UI.Converters
{
    public class PercentageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is decimal)
            {
                var d = (decimal)value;
                // ToString without a provider formats with the thread's current culture; the
                // culture argument is used only for the percent symbol when parsing text.
                return d.ToString("P2");
            }

            if (value is double)
            {
                var d = (double)value;
                return d.ToString("P2");
            }

            if (value is float)
            {
                var d = (float)value;
                return d.ToString("P2");
            }

            if (value is int)
            {
                // Whole numbers are scaled as well, so 5 displays as 500.00%.
                var d = (int)value;
                return d.ToString("P2");
            }

            var valueString = value as string;
            if (valueString != null)
            {
                if (string.IsNullOrWhiteSpace(valueString))
                {
                    decimal emptyValue = default(decimal);
                    return emptyValue.ToString("P2");
                }

                // The symbol is removed only when its first occurrence is the last character, as
                // in "12.5%". Text is formatted with P2 after parsing, so "12.5" displays as
                // 1,250.00%.
                if (valueString.IndexOf(culture.NumberFormat.PercentSymbol) == valueString.Length - 1)
                    valueString = valueString.Replace(culture.NumberFormat.PercentSymbol, string.Empty);
                
                decimal @decimal;
                if (decimal.TryParse(valueString, out @decimal))
                    return @decimal.ToString("P2");
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueString = value as string;
            if (valueString != null)
            {
                if (string.IsNullOrWhiteSpace(valueString))
                    return decimal.Zero;

                if (valueString.IndexOf(culture.NumberFormat.PercentSymbol) == valueString.Length - 1)
                    valueString = valueString.Replace(culture.NumberFormat.PercentSymbol, string.Empty);

                decimal @decimal;

                // "12.5%" becomes 12.5, then 12.5 / 100 = 0.125, rounded to four places; "33.333"
                // gives 0.33333, which rounds to 0.3333.
                if (decimal.TryParse(valueString, out @decimal))
                    return decimal.Round(@decimal / new decimal(100), 4);
            }
            else if (value is decimal || value is double || value is float || value is int)
            {
                // Numeric values are returned unchanged, without the division by 100.
                return value;
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
