/*
 * Binding converter that returns the string form of a grid cell value only when the target type is
 * string. Unset values, other target types and the reverse direction get the value back unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.TransferCenter.Logic.UI {
  internal sealed class GridCellValueToStringConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if(value == DependencyProperty.UnsetValue || targetType != typeof(string)) {
        return value;
      }
      return System.Convert.ToString(value);
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
      return value;
    }
  }
}
