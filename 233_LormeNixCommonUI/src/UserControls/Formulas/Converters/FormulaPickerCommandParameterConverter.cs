using System;
using System.Windows;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Common.UI.UserControls.Formulas.Converters
{
  /// <summary>
  /// Converter used to create a special Tuple with two types to pass as a parameter to a command.
  /// The first type is IFormulaLookUpUC and the second is Formula.
  /// </summary>
  public sealed class FormulaPickerCommandParameterConverter : OneWayToTargetMultiValueConverter
  {
    /// <summary>
    /// Combines the lookup control and formula into one command parameter.
    /// </summary>
    public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      IFormulaLookUpUC viewLookUpUC;
      // Without at least two values, or when the first is not an IFormulaLookUpUC, the binding
      // gets UnsetValue and falls back to its default.
      if (values == null || values.Length < 2 || !((viewLookUpUC = values[0] as IFormulaLookUpUC) is IFormulaLookUpUC))
      {
        return DependencyProperty.UnsetValue;
      }

      // The formula half may be null when the second value is not a Formula.
      var source = Tuple.Create(viewLookUpUC, values[1] as Formula);
      return source;
    }
  }
}
