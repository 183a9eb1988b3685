/*
 * Maps a non-empty Guid to the name of the material category cached under it in the data model; an
 * empty Guid, null or any other value passes through unchanged.
 */
using System;
using System.Globalization;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Materials.View.Converters
{
  public class MaterialCategoryNameConverter : OneWayToTargetValueConverter
  {
    public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      var id = value as Guid?;
      return ( id.HasValue && ( id.Value != Guid.Empty ) )
        ? DataModel.Instance.MaterialCategoryCache[ id.Value ].Name
        : value;
    }
  }
}
