/*
 * Shows a stock length as a design length in a display unit, or as fixed English text when the
 * stock is random length or over length. values[0] is the length, values[1] the random flag and
 * values[2] the over length flag, with UnsetValue read as 0 or false. The converter parameter
 * names the length unit in the current unit scheme.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.Units;

namespace LormeNix.Materials.View.Converters
{
  internal class StockLengthMultiConverter : IMultiValueConverter
  {
    public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
    {
      if( values != null && values.Length > 2 )
      {
        float designLength = 0;
        bool isRandomLength = false;
        bool isOverLength = false;
        try
        {
          // A value of the wrong type makes a cast throw, which is caught and shown as an empty
          // string.
          designLength = values[0] == DependencyProperty.UnsetValue ? 0 : (float)values[0];
          isRandomLength = values[1] != DependencyProperty.UnsetValue && (bool)values[1];
          isOverLength = values[2] != DependencyProperty.UnsetValue && (bool)values[2];
        }
        catch( Exception )
        {
          return string.Empty;
        }

        // Random length is checked first, so it wins when both flags are true.
        if( isRandomLength )
        {
          return "Random Length";
        }

        if( isOverLength )
        {
          return "Over Length";
        }

        if( parameter == null )
        {
          throw new ArgumentNullException( "parameter", "Not set parameter" );
        }

        var converterParam = parameter as string;
        if( converterParam != null )
        {
          var extUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>( converterParam );
          return UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>( designLength, extUnit );
        }

        throw new ArgumentException( "Cannot find corresponding ExternalUnit definition!" );
      }

      return string.Empty;
    }

    public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
    {
      throw new NotSupportedException();
    }
  }
}
