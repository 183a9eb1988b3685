/*
 * Resolves a material id to the material's OriginalName. It finds the material key through the
 * shared MaterialApi data handle and indexes the category collection with it, and null or
 * Guid.Empty gives an empty string.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.Converters
{
  public class MaterialIdToNameConverter : OneWayToTargetValueConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var materialId = value as Guid?;

      if (materialId.HasValue && materialId.Value != Guid.Empty)
      {
        DataHandle dataHandle = MaterialApi.Instance.DataHandle;

        var materialKey = dataHandle.FindMaterialKey(materialId.Value);
        return dataHandle.MaterialCategoryCollection[materialKey].OriginalName;
      }

      return string.Empty;
    }
  }
}
