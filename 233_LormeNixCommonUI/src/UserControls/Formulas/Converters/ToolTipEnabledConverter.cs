using System;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Common.UI.UserControls.Formulas.Converters
{
  /// <summary>
  /// Converter to convert an input string and enable/disable tool tips.
  /// </summary>
  public class ToolTipEnabledConverter : OneWayToTargetValueConverter
  {
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Null, non-string and whitespace-only values all disable the tooltip.
      return (value is string && !string.IsNullOrWhiteSpace((string)value));
    }
  }
}
