/*
 * Displays and parses a quantity wastage held as a pair of amount and wastage type, without unit
 * conversion. Convert stores the pair's type, and ConvertBack parses against the type left by the
 * last Convert on the same instance.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Materials.View.Converters
{
  public class QuantityWastageValueConverter : IValueConverter
  {
    private WastageType _wastageType;

    public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      var tuple = value as Tuple<float, WastageType>;
      if( tuple == null )
      {
        return Binding.DoNothing;
      }

      _wastageType = tuple.Item2;
      if( _wastageType == WastageType.None )
      {
        return "0";
      }

      if( _wastageType == WastageType.Percent )
      {
        var builder = new StringBuilder();
        // Percent shows one decimal plus " %", e.g. 5f becomes "5.0 %" in a culture using a dot.
        builder.Append( tuple.Item1.ToString( "F1", culture ) );
        builder.Append( " %" );
        return builder.ToString();
      }

      return tuple.Item1.ToString();
    }

    public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
    {
      if( string.IsNullOrWhiteSpace( value as string ) || _wastageType == null || targetType != typeof( Tuple<float, WastageType> ) )
      {
        return DependencyProperty.UnsetValue;
      }

      if( _wastageType == WastageType.None )
      {
        return new Tuple<float, WastageType>( 0, _wastageType );
      }

      float quantityWastage;
      // Percent text drops its percent sign and is parsed with the binding's culture; other types
      // are parsed with the current thread culture.
      if( _wastageType == WastageType.Percent
        ? float.TryParse( ( (string)value ).Replace( '%', ' ' ).Trim(), NumberStyles.Float | NumberStyles.AllowThousands, culture, out quantityWastage )
        : float.TryParse( value.ToString(), out quantityWastage ) )
      {
        return new Tuple<float, WastageType>( quantityWastage, _wastageType );
      }

      // Unparsable text comes back as NaN with the stored type.
      return new Tuple<float, WastageType>( float.NaN, _wastageType );
    }
  }
}
