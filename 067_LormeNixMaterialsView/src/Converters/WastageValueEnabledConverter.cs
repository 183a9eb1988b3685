/*
 * Enables editing of the wastage value for any WastageType except None. Input that is not a
 * WastageType returns DoNothing, so the target keeps its value.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Materials.View.Converters
{
  public class WastageValueEnabledConverter : OneWayToTargetValueConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var wastageType = value as WastageType;

      if (wastageType == null)
        return System.Windows.Data.Binding.DoNothing;

      return wastageType != WastageType.None;
    }
  }
}
