/*
 * Enables a stock value input only when values[0] is true and values[1] is the RoundUpIncrement
 * stock type. A null array, a count other than two or values of other types make the binding do
 * nothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Materials.View.Converters
{
  public class StockValueEnabledMultiConverter : OneWayToTargetMultiValueConverter
  {
    public override object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
    {
      if( values == null )
      {
        return Binding.DoNothing;
      }

      if( values.Length != 2 || !( values[ 0 ] is Boolean ) || !( values[ 1 ] is StockType ) )
      {
        return Binding.DoNothing;
      }

      var doesQualify = (bool)values[ 0 ];
      var hasValue = false;

      if( ( values[ 1 ] != null ) && ( (StockType)values[ 1 ] == StockType.RoundUpIncrement ) )
      {
        hasValue = true;
      }

      return ( doesQualify && hasValue );
    }
  }
}
