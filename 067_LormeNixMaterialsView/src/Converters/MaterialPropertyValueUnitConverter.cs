/*
 * Converts a material property value between internal and displayed units, taking the unit from
 * the converter parameter when it names an ExternalUnits member. With a unit, the units API
 * converter for that unit's measurement type does the work in both directions; without one, the
 * value is changed to the target type using the culture. Null input, a failed type change or a
 * failed parse back gives UnsetValue, so the other side keeps its value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.BusinessEntities;
using LormeNix.Foundation.Units;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.View.Converters
{
  public class MaterialPropertyValueUnitConverter : IValueConverter
  {
    public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      object result = DependencyProperty.UnsetValue;
      if( value != null )
      {
        IExternalUnit extUnit = GetExternalUnit( parameter );
        if( extUnit != null )
        {
          result = UnitsAPI.Instance.GetConverter(extUnit.MeasurementType).ConvertToExternal(value, extUnit);
        }
        else 
        {
          TryChangeType( value, targetType, culture, ref result );
        }
      }
      return result;
    }

    public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
    {
      object result = DependencyProperty.UnsetValue;
      if( value != null )
      {
        IExternalUnit extUnit = GetExternalUnit( parameter );
        if( extUnit != null )
        {
          object converted;
          if( UnitsAPI.Instance.GetConverter(extUnit.MeasurementType).ConvertToInternal(value.ToString(), extUnit, out converted) )
          {
            // The parsed internal value is handed back as a string, not in its own type.
            result = converted.ToString();
          }
        }
        else 
        {
          TryChangeType( value, targetType, culture, ref result );
        }
      }
      return result;
    }

    private void TryChangeType( object value, Type targetType, CultureInfo culture, ref object result )
    {
      try
      {
        result = System.Convert.ChangeType( value, targetType, culture );
      }
      catch
      {
      }
    }

    private IExternalUnit GetExternalUnit( object converterParameter )
    {
      IExternalUnit extUnit = null;
      ExternalUnits enumValue;
      // The parameter's text is parsed as an enum member name or number; any other text means no
      // unit.
      if( converterParameter != null && Enum.TryParse<ExternalUnits>( converterParameter.ToString(), out enumValue ) )
      {
        extUnit = enumValue.ToExternalUnit();
      }

      return extUnit;
    }

  }
}
