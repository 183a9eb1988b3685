/*
 * Shows a business property's metadata path as text, as
 * QueryBuilderService.GetBusinessPropertyMetadataPath builds it.
 */
using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class BusinessPropertyToFullPathNameConverter : OneWayToTargetValueConverter
    {
        /// <summary>
        /// Gets the full path for the specified property
        /// </summary>
        /// <param name="value">the instance of the business property</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts empty, so any value that is not BusinessPropertyMetadata, including null,
            // displays as an empty string.
            string businessPropertyMetadataPath = string.Empty;

            if (value is BusinessPropertyMetadata)
            {
                var businessProperty = (BusinessPropertyMetadata)value;

                if (businessProperty != null)
                {
                    businessPropertyMetadataPath = Services.QueryBuilderService.GetBusinessPropertyMetadataPath(businessProperty);
                }
            }

            // A null path from the service also becomes an empty string, so the target never
            // receives null.
            if (businessPropertyMetadataPath == null)
            {
                return string.Empty;
            }

            return businessPropertyMetadataPath;
        }
    }
}
