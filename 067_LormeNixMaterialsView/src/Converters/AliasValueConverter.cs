/*
 * Shows the alias string of an (alias, material id) pair. On edit it pairs the new text with the
 * material id remembered from the last Convert call, and before any Convert call that id is
 * Guid.Empty.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Materials.View.Converters
{
  public class AliasValueConverter : IValueConverter
  {
    private Guid _materialId;
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var tuple = value as Tuple<string, Guid>;
      if (tuple == null)
        return Binding.DoNothing;

      _materialId = tuple.Item2;
      return tuple.Item1;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return new Tuple<string, Guid>(value as string, _materialId);
    }
  }
}
