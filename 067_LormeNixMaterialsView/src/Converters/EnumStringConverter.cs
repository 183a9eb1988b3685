/*
 * Localizes an enum value by looking up the resource key TypeName_Value, for example
 * WastageType_Percent; conversion back returns the input unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Materials.View.Converters
{
  public class EnumStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return MaterialManagementUIHelpers.GetResourceString( string.Format( "{0}_{1}", value.GetType().Name, value ) );
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return value;
    }
  }
}
