using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.Units;

namespace LormeNix.Materials.View.Converters
{
  /// <summary>
  /// Shows a real property value, held in internal units, as text in the given external unit, and
  /// reads typed text back into internal units.
  /// </summary>
  public class RealValueUnitConverter : IValueConverter
  {
    private readonly IExternalUnit _externalUnit;

    public RealValueUnitConverter(IExternalUnit externalUnit)
    {
      _externalUnit = externalUnit;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return value == null
        ? DependencyProperty.UnsetValue
        : UnitsAPI.Instance.GetConverter(_externalUnit.MeasurementType).ConvertToExternal(value, _externalUnit);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Text that is no value of the unit leaves the source as it is.
      return value != null && UnitsAPI.Instance.GetConverter(_externalUnit.MeasurementType).ConvertToInternal(value.ToString(), _externalUnit, out object converted)
        ? converted
        : DependencyProperty.UnsetValue;
    }
  }

  /// <summary>
  /// Shows a real property value that has no unit as a plain number of the culture, and reads typed
  /// text back as a number.
  /// </summary>
  public class RealValueGenericConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return value is IConvertible number
        ? System.Convert.ToDouble(number, culture).ToString("G", culture)
        : DependencyProperty.UnsetValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return double.TryParse(value?.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, culture, out double number)
        ? number
        : DependencyProperty.UnsetValue;
    }
  }
}
