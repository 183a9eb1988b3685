/*
 * Shows the length of a stock value pair only when its type is RoundUpIncrement, and empty text
 * otherwise; an edit always yields a RoundUpIncrement pair.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.Units.UI;
using LengthConverter = LormeNix.Foundation.Units.UI.LengthConverter;

namespace LormeNix.Materials.View.Converters
{
  internal class StockValueConverter : IValueConverter
  {
    public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      var tuple = value as Tuple<float, StockType>;
      if( tuple == null )
      {
        return Binding.DoNothing;
      }

      if( tuple.Item2 == StockType.RoundUpIncrement )
      {
        return new LengthConverter().Convert( tuple.Item1, targetType, parameter, culture );
      }

      return string.Empty;
    }

    public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
    {
      // Blank text or another target type returns UnsetValue, leaving the source unchanged.
      if( string.IsNullOrWhiteSpace( value as string ) || targetType != typeof( Tuple<float, StockType> ) )
      {
        return DependencyProperty.UnsetValue;
      }

      // The cast needs the length converter to return a boxed float.
      return new Tuple<float, StockType>( (float)new LengthConverter().ConvertBack( value, typeof( float ), parameter, culture ), StockType.RoundUpIncrement );
    }
  }
}
