/*
 * Combines the bound booleans with logical AND. It returns FalseResult at the first false and
 * TrueResult otherwise, so an empty list gives TrueResult. When any input is unset, it returns
 * UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    public class MultiBooleanAndConverter : MultiBooleanConverter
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
                if (value == false)
                {
                    return FalseResult;
                }
            }

            return TrueResult;
        }
    }
}
