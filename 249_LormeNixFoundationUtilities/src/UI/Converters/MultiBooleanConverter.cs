/*
 * Base for one-way multi-bindings over booleans. Subclasses implement Convert and call
 * CheckArgumentsAndConvertToBoolean to turn the inputs into a bool array. They produce their
 * output through TrueResult and FalseResult from BooleanConverterBase. Converting back always
 * throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    public abstract class MultiBooleanConverter : BooleanConverterBase, IMultiValueConverter
    {
        #region Abstract Methods

        public abstract Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture);

        #endregion

        #region Help Methods

        /// <summary>
        /// Returns null when any value is DependencyProperty.UnsetValue, and callers map that to
        /// UnsetValue. Throws for a null array, a non-null parameter or a non-boolean element.
        /// Elements are scanned from the last one, so [true, "x", Unset] returns null before the
        /// string is ever checked.
        /// </summary>
        protected Boolean[] CheckArgumentsAndConvertToBoolean(Object[] values, Object parameter)
        {
            if(values == null)
            {
                throw new ArgumentException("Values can't be null!");
            }

            if(parameter != null)
            {
                throw new ArgumentException("Parameter has to be null!");
            }

            Boolean[] convertedValues = new Boolean[values.Length];

            for (Int32 i = (values.Length - 1); i >= 0; --i)
            {
                if(DependencyProperty.UnsetValue.Equals(values[i]))
                {
                    return null;
                }

                if(!(values[i] is Boolean))
                {
                    throw new ArgumentException(string.Format("Value at index {0} is not a boolean!", i));
                }

                convertedValues[i] = ((Boolean)values[i]);
            }

            return convertedValues;
        }

        #endregion

        #region Interface Implementations

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("This is a one way to target converter!");
        }

        #endregion
    }
}
