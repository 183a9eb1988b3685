/*
 * Returns false only when the value is a material category whose shape item is composite; null,
 * any other category and any other type of value all give true.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.Converters
{
  public class CompositeCostingBooleanConverter : OneWayToTargetValueConverter
  {
    public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      var materialCategory = value as MaterialCategoryHandle;
      if( ( materialCategory != null ) && ( materialCategory.ShapeItem.Shape == LormeNix.Materials.Common.ShapeType.Composite ) )
      {
        return false;
      }

      return true;
    }
  }
}
