using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace LormeNix.Common.UI.Converters
{
    public class StringToGuidConverter : IValueConverter
    {
        #region Public Methods

        /// <summary>
        /// Converts from a string to a Guid type.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target. (string)</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">This parameter gets completely ignored.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>If the value is valid, it returns Guid else the returned value is the DependencyProperty.UnsetValue object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Guid guid;
            
            // Non-string input and malformed text both yield UnsetValue, so the binding keeps its
            // fallback instead of receiving Guid.Empty.
            if (value is string && Guid.TryParse((string)value, out guid))
            {
                return guid;
            }

            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Converts from a Guid to a string.
        /// </summary>
        /// <param name="value">The value that the binding target produces. (Guid)</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">This parameter gets completely ignored.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>If the value is valid, it returns string else the returned value is DependencyProperty.UnsetValue object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Guid)
            {
                // Uses the default Guid format with hyphens and no braces.
                return value.ToString();
            }

            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
