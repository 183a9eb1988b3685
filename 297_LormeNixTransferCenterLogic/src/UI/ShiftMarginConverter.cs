/*
 * Multi-value converter that gives each item container a left margin of ShiftAmount, except the
 * container holding the first element of the collection in values[1], which gets a zero Thickness.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Linq;

namespace LormeNix.TransferCenter.Logic.UI {
  internal sealed class ShiftMarginConverter : OneWayToTargetMultiValueConverter {
    public int ShiftAmount { get; set; }
    public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
      if(values != null && values.Length > 1) {
        var dependencyObject = values[0] as DependencyObject;
        var objects = values[1] as IEnumerable;
        if (dependencyObject != null && objects != null) {
          var itemsControlParent = ItemsControl.ItemsControlFromItemContainer(dependencyObject);
          // The container's item is compared by reference with the first element. An empty
          // collection yields null here, so every container with a non-null item is shifted.
          if(itemsControlParent != null && itemsControlParent.ItemContainerGenerator.ItemFromContainer(dependencyObject) != objects.Cast<object>().FirstOrDefault()) {
            return new Thickness(ShiftAmount, 0, 0, 0);
          }
        }
        return new Thickness();
      }
      return DependencyProperty.UnsetValue;
    }
  }
}
