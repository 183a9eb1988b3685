/*
 * Formats the value with FormatPatternString as a format specifier, e.g. "F2" turns 3.14159 into
 * "3.14" in a culture using a dot; with no pattern the value passes through, and conversion back
 * returns it unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Materials.View.Converters
{
  public class StringFormatConverter : IValueConverter
  {
    public Object FormatPatternString { get; set; }

    public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      if( FormatPatternString == null || string.IsNullOrEmpty( FormatPatternString.ToString() ) )
      {
        return value;
      }

      return string.Format( "{0:" + FormatPatternString.ToString() + "}", value );
    }

    public object ConvertBack( object value, Type targetTypes, object parameter, CultureInfo culture )
    {
      return value;
    }
  }
}
