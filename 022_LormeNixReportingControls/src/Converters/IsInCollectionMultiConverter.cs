/*
 * Multi-binding converter returning whether values[0] is in the collection given as values[1]; it
 * is one-way, as ConvertBack returns DoNothing for every target.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Reporting.Controls.Converters
{
    public class IsInCollectionMultiConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            // Fewer than two values, a null first value or a second value that is not enumerable
            // all yield true, so an unresolved collection binding counts as contained.
            if( values.Length > 1 )
            {
                var test = values[0];

                if( test != null && values[1] is IEnumerable c )
                {
                    // A collection view answers through its own Contains; any other enumerable is
                    // scanned with Object.Equals. Example: "b" against ["a","b"] gives true, "c"
                    // gives false.
                    if( !( c is ICollectionView v ) )
                    {
                        foreach( var item in c )
                        {
                            if( Object.Equals( item, test ) )
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        return v.Contains( test );
                    }

                    return false;
                }
            }

            return true;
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
