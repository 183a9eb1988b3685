using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Materials.View.Converters
{
  /// <summary>
  /// Lists the names of the selected facilities, one per line.
  /// </summary>
  public class FacilitySelectionToolTipConverter : OneWayToTargetMultiValueConverter
  {
    public override object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
    {
      if( values == null )
      {
        throw new ArgumentNullException( "values" );
      }

      if( !values.Any() )
      {
        throw new ArgumentException( "No elements in array.", "values" );
      }

      // Las values[1] no se usa en la conversion pero la conservamos para que se produzca update en el binding ya que esta propiedad es la usada.

      var facilities = values[0] as IEnumerable<FacilityItem>;
      if( facilities != null )
      {
        // Only selected facilities are listed; none gives an empty string.
        facilities = facilities.Where( fac => fac.IsSelected );
        StringBuilder stringBuilder = new StringBuilder();
        foreach( FacilityItem fac in facilities )
        {
          // A separator goes only between names, so there is no trailing newline.
          if( stringBuilder.Length > 0 )
            stringBuilder.Append( Environment.NewLine );
          stringBuilder.Append( fac.Name );
        }
        return stringBuilder.ToString();
      }

      return string.Empty;
    }
  }
}
