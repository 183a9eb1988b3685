/*
 * Passes an ApplicationSelectionListItem through unchanged in both directions and turns any other
 * value, including null, into null. ConvertBack reuses Convert, so both directions always agree.
 */
using System;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Common.UI.UserControls.Formulas.Converters
{
  public class UnitTypeConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (!(value is ApplicationSelectionListItem))
      {
        return null;
      }
      return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return Convert(value, targetType, parameter, culture);
    }
  }
}
