/*
 * Multi-binding converter that combines its values as booleans and maps the result to a
 * Visibility. The parameter reads "mode;true;false": mode AND in any case gives AND, any other
 * mode text gives OR, and the two optional Visibility names replace the defaults Visible and
 * Hidden when they parse. ConvertBack returns DoNothing for each target, so it is one-way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Reporting.Controls.Converters
{
    public class MultiBoolVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            var trueVis = Visibility.Visible;
            var falseVis = Visibility.Hidden;
            var useAnd = true;

            if( parameter != null )
            {
                string[] strArray = parameter.ToString().Split( new[] { ';' } );

                if( strArray.Length > 0 )
                {
                    // Without a parameter AND is used; with one, an empty or misspelled mode turns
                    // into OR.
                    useAnd = strArray[0].Trim().ToUpperInvariant() == "AND";
                }

                if( (strArray.Length > 1) && Enum.TryParse( strArray[1].Trim(), out Visibility trueV ) )
                {
                    trueVis = trueV;
                }

                if( (strArray.Length > 2) && Enum.TryParse( strArray[2].Trim(), out Visibility falseV ) )
                {
                    falseVis = falseV;
                }
            }

            // Starting at useAnd means that with no usable values AND gives true and OR gives
            // false.
            var result = useAnd;

            foreach( var value in values )
            {
                var convertedValue = false;
                var isValid = true;

                if( value == null )
                {
                    convertedValue = false;
                }
                else if( value is bool tempBool )
                {
                    convertedValue = tempBool;
                }
                else if( value is IConvertible convert )
                {
                    // Numbers and numeric strings count as true when non-zero, read under the
                    // given culture.
                    var val = convert.ToDouble( culture );

                    convertedValue = val != 0.0;
                }
                else
                {
                    // Values that are neither null, bool nor IConvertible are skipped and do not
                    // affect the result.
                    isValid = false;
                }

                if( isValid )
                {
                    // Example: "OR;Visible;Collapsed" with false, 2, null stops at 2 and gives
                    // Visible; the default AND with true, null stops at null and gives Hidden.
                    if( useAnd )
                    {
                        if( !convertedValue )
                        {
                            result = false;
                            break;
                        }
                    }
                    else
                    {
                        if( convertedValue )
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result ? trueVis : falseVis;
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            var returns = new object[targetTypes.Length];

            for( int index = 0; index < returns.Length; index++ )
            {
                returns[index] = Binding.DoNothing;
            }

            return returns;
        }

        #endregion
    }
}
