namespace LormeNix.Scheduling.UI.Converters
{
    using System;
    using System.Globalization;
    using Foundation.Utilities.UI.Converters;

    /// <summary>
    /// Convert Boolean To Visibility enumeration. For Trips export , if value is bool then no need to  initialize the enum. 
    /// </summary>
    /// <seealso cref="BooleanToVisibilityConverter" />
    public sealed class TripsBooleanToVisibilityConverter : BooleanToVisibilityConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns <see langword="null" />, the valid <see cref="BooleanToVisibilityConverter.Collapsed" /> value  and <see cref="BooleanToVisibilityConverter.Visible"/> values are used. 
        /// </returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the exact strings "1" and "0" are mapped; any other string, including "true", "
            // 1" or an empty string, is passed on unchanged so the base converter decides its
            // visibility.
            if (value is string message)
            {
                if (message == "1")
                {
                    value = true;
                }
                else if (message == "0")
                {
                    value = false;
                }
            }

            // Non-string values such as bool go straight to the base converter, so the parameter
            // and culture keep the same meaning as for ordinary Boolean bindings.
            return base.Convert(value, targetType, parameter, culture);
        }
    }
}
