/*
 * Resolves a material id to the name of the category the material belongs to. It finds the
 * material's key and then the category through that key's MaterialCategoryKey, and null or
 * Guid.Empty gives an empty string.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Materials.API;

namespace LormeNix.Materials.View.Converters
{
  public class MaterialIdToMaterialCategoryNameConverter : OneWayToTargetValueConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var materialId = value as Guid?;

      if (materialId.HasValue && materialId.Value != Guid.Empty)
      {
        var dataHandle = MaterialApi.Instance.DataHandle;

        var materialKey = dataHandle.FindMaterialKey(materialId.Value);
        return dataHandle.MaterialCategoryCollection.Find(materialKey.MaterialCategoryKey).Name;
      }

      return string.Empty;
    }
  }
}
