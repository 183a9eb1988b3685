/*
 * Displays and parses a length wastage held as a pair of amount and wastage type. Convert stores
 * the pair's type in a field, and ConvertBack parses against that stored type. An edit is
 * therefore read with the type from the most recent Convert on the same instance.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.Units.UI;
using LengthConverter = LormeNix.Foundation.Units.UI.LengthConverter;

namespace LormeNix.Materials.View.Converters
{
  public class LengthWastageValueConverter : IValueConverter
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

      // Percent shows one decimal followed by " %", e.g. 12.345f becomes "12.3 %" in a culture
      // using a dot.
      if( _wastageType == WastageType.Percent )
      {
        var builder = new StringBuilder();
        builder.Append( tuple.Item1.ToString( "F1", culture ) );
        builder.Append( " %" );
        return builder.ToString();
      }

      if( _wastageType == WastageType.Value )
      {
        return new LengthConverter().Convert( tuple.Item1, targetType, parameter, culture );
      }

      return tuple.Item1.ToString();
    }

    public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
    {
      // Blank text or a target type other than the pair returns UnsetValue, which leaves the
      // source unchanged.
      if( string.IsNullOrWhiteSpace( value as string ) || _wastageType == null || targetType != typeof( Tuple<float, WastageType> ) )
      {
        return DependencyProperty.UnsetValue;
      }

      if( _wastageType == WastageType.None )
      {
        return new Tuple<float, WastageType>( 0, _wastageType );
      }
      else if( _wastageType == WastageType.Value )
      {
        var length = new LengthConverter().ConvertBack( value, typeof( float ), parameter, culture );
        if( length is float )
        {
          return new Tuple<float, WastageType>( (float)length, _wastageType );
        }
      }
      else 
      {
        float lengthWastage;
        // The percent sign is stripped before parsing, so "12.5 %" and "12.5" both give 12.5;
        // thousand separators are accepted.
        if( float.TryParse( _wastageType == WastageType.Percent ? ( (string)value ).Replace( '%', ' ' ).Trim() : value.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, culture, out lengthWastage ) )
        {
          return new Tuple<float, WastageType>( lengthWastage, _wastageType );
        }
      }
      // Unparsable text, or a length the length converter does not return as a float, comes back
      // as NaN with the stored type.
      return new Tuple<float, WastageType>( float.NaN, _wastageType );
    }
  }
}
