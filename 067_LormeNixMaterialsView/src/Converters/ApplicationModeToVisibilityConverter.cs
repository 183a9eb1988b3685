/*
 * Returns Collapsed when the application runs in the MMS shell with a single costing block, and
 * Visible otherwise; the bound value is never read.
 */
using System;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Materials.View.Converters
{
  public class ApplicationModeToVisibilityConverter : OneWayToTargetValueConverter
  {
    public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      if( MMSPresentationManager.IsRunningInMMSShell && MMSPresentationManager.HasSingleCostingBlock )
      {
        return Visibility.Collapsed;
      }

      return Visibility.Visible;
    }
  }
}
