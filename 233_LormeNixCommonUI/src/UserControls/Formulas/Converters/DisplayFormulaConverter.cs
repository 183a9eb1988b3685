/*
 * Converts between a bound Formula and its DisplayFormula wrapper. Convert passes a Formula
 * through and turns anything else into null. ConvertBack unwraps a DisplayFormula to its Formula
 * and returns null for any other value.
 */
using System;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.Formulas;

namespace LormeNix.Common.UI.UserControls.Formulas.Converters
{
  /// <summary>
  /// Converter to pull Formula out of DisplayFormula model.
  /// </summary>
  public class DisplayFormulaConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return value as Formula;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      var displayFormula = value as DisplayFormula;
      if (displayFormula == null)
      {
        return null;
      }
      return displayFormula.Formula;
    }
  }
}
