/*
 * Resolves a material id to its description through the shared MaterialApi data handle. It finds
 * the material key first and then indexes the material category collection with that key, and null
 * or Guid.Empty gives an empty string.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.Converters
{
  public class MaterialIdToDescriptionConverter : OneWayToTargetValueConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var materialId = value as Guid?;

      if (materialId.HasValue && materialId.Value != Guid.Empty)
      {
        DataHandle dataHandle = MaterialApi.Instance.DataHandle;

        var materialKey = dataHandle.FindMaterialKey(materialId.Value);
        return dataHandle.MaterialCategoryCollection[materialKey].Description;
      }

      return string.Empty;
    }
  }
}
