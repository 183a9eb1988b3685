/*
 * Reports whether an application category is among a quantity consumption scheme's disabled
 * applications, comparing by Id. values[0] must be the category and values[1] the scheme; if
 * either is null or of another type the result is false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.Converters
{
  public class IsApplicationCategoryDisabledWithinRoundingWastageSchemeConverter : IMultiValueConverter
  {
    public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
    {
      var appCat = values[ 0 ] as ApplicationCategoryHandle;
      var scheme = values[ 1 ] as QuantityConsumptionSchemeHandle;
      if( (appCat != null) && (scheme != null) )
      {
        return scheme.DisabledApplications.Any( id => id == appCat.Id );
      }

      return false;
    }

    public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
    {
      return new object[ 0 ];
    }
  }
}
