/*
 * Combines the bound booleans with logical OR. It returns TrueResult at the first true and
 * FalseResult otherwise, so an empty list gives FalseResult. When any input is unset, it returns
 * UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    public class MultiBooleanOrConverter : MultiBooleanConverter
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            Boolean[] convertedValues = CheckArgumentsAndConvertToBoolean(values, parameter);

            if (convertedValues == null)
            {
                return DependencyProperty.UnsetValue;
            }

            foreach (Boolean value in convertedValues)
            {
                if (value == true)
                {
                    return TrueResult;
                }
            }

            return FalseResult;
        }
    }
}
