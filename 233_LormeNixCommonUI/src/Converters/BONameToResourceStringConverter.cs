using System;
using System.Globalization;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Common.UI.Converters
{
    /// <summary>
    /// The name a user sees for a business object or property of the query metadata: a property's
    /// text under its resource key, an object's text under "&lt;Name&gt;_bo", else the metadata name.
    /// </summary>
    public class BONameToResourceStringConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var property = value as BusinessPropertyMetadata;
            if (property != null)
            {
                return MetadataHelper.GetBusinessPropertyLocalizedName(property, false);
            }

            var businessObject = value as BusinessObjectMetadata;
            if (businessObject != null)
            {
                return Resource.ResourceManager.GetString(businessObject.Name + "_bo", Resource.Culture) ?? businessObject.Name;
            }

            return value?.ToString();
        }
    }
}
