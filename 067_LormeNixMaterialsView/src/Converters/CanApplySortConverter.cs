/*
 * Allows sorting for a ConsiderGroupNode that is a child node, or a parent node with no children.
 * Any other value, including a non-node, yields false, and ConvertBack returns the value
 * unchanged.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace LormeNix.Materials.View.Converters {

  public class CanApplySortConverter : IValueConverter {

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      var node = value as ConsiderGroupNode;
      return (node != null) ? node.IsChildConsiderNode || (node.IsParentConsiderNode && !node.Children.Any()) : false;
    }

    public object ConvertBack(
      object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture) {
      return value;
    }

  }

}
