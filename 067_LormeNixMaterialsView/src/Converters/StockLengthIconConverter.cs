/*
 * Picks an application icon resource for a stock length usage value by mapping each of the seven
 * combinations of the Precut, Regular and Turboweb flags to a resource key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.View.Converters
{
  public sealed class StockLengthIconConverter : IValueConverter
  {
    /// <summary>
    /// Keys are exact flag combinations, so a value with no flags or with any other bit set finds
    /// no icon.
    /// </summary>
    private Dictionary<StockLengthUsageTypes, string> _usageMap = new Dictionary<StockLengthUsageTypes, string>
    {
      { StockLengthUsageTypes.Precut, "LormeNixPrecutOnlyIcon16"},
      { StockLengthUsageTypes.Precut | StockLengthUsageTypes.Regular, "LormeNixRegAndPreIcon16"},
      { StockLengthUsageTypes.Precut | StockLengthUsageTypes.Turboweb, "LormeNixTboAndPreIcon16"},
      { StockLengthUsageTypes.Precut | StockLengthUsageTypes.Regular | StockLengthUsageTypes.Turboweb, "LormeNixRegAndTboAndPreIcon16"},
      { StockLengthUsageTypes.Regular, "LormeNixRegularOnlyIcon16"},
      { StockLengthUsageTypes.Regular | StockLengthUsageTypes.Turboweb, "LormeNixRegAndTboIcon16"},
      { StockLengthUsageTypes.Turboweb, "LormeNixTurboOnlyIcon16"}
    };

    public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      if( value is StockLengthUsageTypes )
      {
        StockLengthUsageTypes usage = (StockLengthUsageTypes)value;
        string resourceKey;
        if( _usageMap.TryGetValue( usage, out resourceKey ) )
        {
          // FindResource searches the application's resources and throws if the key is not found.
          return Application.Current.FindResource( resourceKey );
        }
      }

      // Unmapped combinations and inputs that are not usage values show no icon.
      return null;
    }

    public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
    {
      throw new NotSupportedException();
    }
  }
}
