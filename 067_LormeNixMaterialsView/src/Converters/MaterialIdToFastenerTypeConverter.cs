/*
 * Shows the fastener type of the material with the given id as text. Null, Guid.Empty or a
 * material that is not a FastenerHandle yields an empty string.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.Converters
{
  public class MaterialIdToFastenerTypeConverter : OneWayToTargetValueConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var materialId = value as Guid?;

      if (materialId.HasValue && materialId.Value != Guid.Empty)
      {
        DataHandle dataHandle = MaterialApi.Instance.DataHandle;

        var materialKey = dataHandle.FindMaterialKey(materialId.Value);
        if (dataHandle.MaterialCategoryCollection[materialKey] is FastenerHandle fastener)
        {
          // Formatting the enum is handed to EnumStringConverter with this binding's target type,
          // parameter and culture.
          EnumStringConverter converter = new EnumStringConverter();
          return converter.Convert(fastener.FastenerType, targetType, parameter, culture);
        }
      }

      return string.Empty;
    }
  }
}
