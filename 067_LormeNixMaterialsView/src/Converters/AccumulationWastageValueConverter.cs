/*
 * Formats a wastage amount paired with its WastageType for display, and parses edited text back
 * into the same kind of pair. Convert remembers the type from the last tuple it saw, and
 * ConvertBack reuses that remembered type, so editing relies on Convert having run first.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Materials.View.Converters
{
  public class AccumulationWastageValueConverter : IValueConverter
  {
    private WastageType _wastageType;
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var tuple = value as Tuple<double, WastageType>;
      if (tuple == null)
        return Binding.DoNothing;

      _wastageType = tuple.Item2;
      if (_wastageType == WastageType.None)
        return "0";

      // Percent keeps one decimal and appends a spaced percent sign, e.g. 12.34 becomes "12.3 %".
      if (_wastageType == WastageType.Percent)
      {
        var builder = new System.Text.StringBuilder();
        builder.Append(tuple.Item1.ToString("F1", culture));
        builder.Append(" %");
        return builder.ToString();
      }
      // Value amounts are rounded to a whole number, e.g. 7.6 becomes "8".
      if (_wastageType == WastageType.Value)
        return ((int)Math.Round(tuple.Item1)).ToString(culture);

      return tuple.Item1.ToString();
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (string.IsNullOrWhiteSpace(value as string) ||
          _wastageType == null ||
          targetType != typeof(Tuple<double, WastageType>))
      {
        return DependencyProperty.UnsetValue;
      }

      if (_wastageType == WastageType.None)
        return new Tuple<double, WastageType>(0, _wastageType);

      // The percent sign is blanked and trimmed before parsing, so "12.5 %" parses as 12.5.
      // Unparseable text yields NaN with the remembered type.
      if (double.TryParse(((string)value).Replace('%', ' ').Trim(), NumberStyles.Float | NumberStyles.AllowThousands, culture, out double result))
        return new Tuple<double, WastageType>(result, _wastageType);

      return new Tuple<double, WastageType>(double.NaN, _wastageType);
    }
  }
}
