/*
 * Looks up a localized string using the value's text as the key, or, when a parameter is given,
 * using the parameter as a format pattern that builds the key, e.g. "Label_{0}" with Percent gives
 * Label_Percent. Null and empty strings pass through.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Materials.View.Converters
{
  public class ResourceStringConverter : IValueConverter
  {
    public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      if( value != null )
      {
        if( value is string && string.IsNullOrEmpty( (string)value ) )
          return string.Empty;

        if( parameter == null )
          return MaterialManagementUIHelpers.GetResourceString( value.ToString() );

        return MaterialManagementUIHelpers.GetResourceString( string.Format( parameter.ToString(), value is Enum ? value.ToString() : value ) );
      }

      return value;
    }

    public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
    {
      return value;
    }
  }
}
