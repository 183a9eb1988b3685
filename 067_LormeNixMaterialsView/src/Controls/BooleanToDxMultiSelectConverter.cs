/*
 * Maps a boolean binding to a DevExpress grid selection mode. True selects MultiSelect, and false
 * selects the converter parameter when it is a TableViewSelectMode, otherwise Extended.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Materials.View.Controls
{
  [ValueConversion(typeof(bool), typeof(TableViewSelectMode))]
  public class BooleanToDxMultiSelectConverter : OneWayToTargetValueConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Null or unset input yields null instead of a mode.
      if (value == null || value == DependencyProperty.UnsetValue)
        return null;
    
      return (bool) value 
        ? TableViewSelectMode.MultiSelect 
        : parameter is TableViewSelectMode 
          ? (TableViewSelectMode) parameter 
          : TableViewSelectMode.Extended;
    }
  }
}
