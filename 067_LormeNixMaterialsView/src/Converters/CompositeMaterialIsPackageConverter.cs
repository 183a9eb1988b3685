/*
 * Reports true only for a CompositeMaterialHandle configured as a package, so null and any other
 * value give false.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.Converters
{
  public class CompositeMaterialIsPackageConverter : OneWayToTargetValueConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var material = value as CompositeMaterialHandle;
      return material != null && material.IsConfiguredAsPackage();
    }
  }
}
