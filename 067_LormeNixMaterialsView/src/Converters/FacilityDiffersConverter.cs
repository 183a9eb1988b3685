using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View.Converters
{
  /// <summary>
  /// Shows the single selected facility's name, or the "multiple" text when more than one is
  /// selected.
  /// </summary>
  public class FacilityDiffersConverter : OneWayToTargetMultiValueConverter
  {
    public override object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
    {
      if( values== null )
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
        facilities = facilities.Where( fac => fac.IsSelected );
        // No selection at all shows an empty string.
        if( facilities.Any() )
        {
          return facilities.Count() == 1 ? facilities.First().Name : Resource.MMS_Text_Multiple;
        }
      }

      return string.Empty;
    }
  }
}
