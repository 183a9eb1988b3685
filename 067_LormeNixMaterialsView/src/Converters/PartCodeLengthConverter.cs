/*
 * Shows a length in the current scheme's "Small" external unit and parses edited text back. Zero
 * is displayed as the "Material" label, and that label is read back as 0f.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.Units;

namespace LormeNix.Materials.View.Converters
{
  [ValueConversion(typeof(double), typeof(string))]
  public class PartCodeLengthConverter : IValueConverter
  {
    /// <summary>
    /// The length converter is fetched once, when each converter instance is constructed.
    /// </summary>
    private readonly IUnitConverter _converter = UnitsAPI.Instance.GetConverter(MeasurementType.Length);
    private const string _externalUnits = "Small";
    private readonly string _materialName = "Material";
    public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value != null)
      {
        try
        {
          var unit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>(_externalUnits);
          // With no such unit in the current scheme, nothing is shown.
          if (unit == null) return DependencyProperty.UnsetValue;
          var result = _converter.ConvertToExternal(value, unit);
          if (result == "0")
          {
            result = _materialName;
          }
          return result;
        }
        catch (Exception)
        {
          // Conversion errors are swallowed. Only in the designer does the raw value show;
          // otherwise the binding gets UnsetValue.
          if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            return value;
        }
      }

      return DependencyProperty.UnsetValue;
    }

    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null || value.ToString() == _materialName)
        return 0f;
      return ConvertFromLengthString(value, targetType, parameter);
    }

    private object ConvertFromLengthString(object value, Type targetType, object parameter)
    {
      object converted;
      var unit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>(_externalUnits);
      if (unit == null || !_converter.ConvertToInternal((string)value, unit, out converted))
        return DependencyProperty.UnsetValue;

      // A float target gets the internal value changed to float, and other targets receive it as
      // the unit converter returned it.
      if (targetType.Equals(typeof(float)))
        return System.Convert.ChangeType(converted, typeof(float));

      return converted;
    }
  }
}
