using System;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Common.UI.UserControls.Formulas.Converters
{
  /// <summary>
  /// Converter used to find a resource in the Xaml tree. Expects a context FrameworkElement
  /// for the search and a lookup key.
  /// </summary>
  public class ImagePathConverter : OneWayToTargetMultiValueConverter
  {
    /// <summary>
    /// Assumes at least two values; fewer throws an index exception before the checks run.
    /// </summary>
    public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      var context = values[0] as FrameworkElement;
      var lookupKey = values[1] as string;
      if (context == null || lookupKey == null)
      {
        return DependencyProperty.UnsetValue;
      }

      // A key that is not found yields null rather than an exception.
      return context.TryFindResource(lookupKey);
    }
  }
}
