/*
 * Returns true for every input, whatever values are bound; conversion back returns an empty array.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Materials.View.Converters
{
  public class IsPresetMaterialPropertyConverter : IMultiValueConverter
  {
    public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
    {
      return true;
    }

    public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
    {
      return new object[ 0 ];
    }
  }
}
