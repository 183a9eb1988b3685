/*
 * Turns an application category id into its display name by looking it up in the shared
 * MaterialApi data handle. A null, empty or unknown id shows as an empty string.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.Converters
{
  public class ApplicationCategoryNameConverter : OneWayToTargetValueConverter
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var applicationCategoryId = value as Guid?;

      if (!applicationCategoryId.HasValue || applicationCategoryId.Value == Guid.Empty)
        return string.Empty;

      DataHandle dataHandle = MaterialApi.Instance.DataHandle;

      ApplicationCategoryHandle applicationCategory = dataHandle.ApplicationCategoryCollection.Find(applicationCategoryId.Value);

      if (applicationCategory == null)
        return string.Empty;

      // Passing "DisplayFullPath" as the parameter, in any letter case, shows the collection's
      // full name for the category instead of its own name.
      if (parameter != null
          && parameter.ToString().Equals("DisplayFullPath", StringComparison.OrdinalIgnoreCase))
      {
        return dataHandle.ApplicationCategoryCollection.FullName(applicationCategory);
      }

      return applicationCategory.Name;
    }
  }
}
