/*
 * Turns a business property's metadata into the array of every value of its enum type, so the
 * values can be bound as a list of choices.
 */
using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class BusinessPropertyToAvailableValuesAsEnumConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is BusinessPropertyMetadata)
            {
                var businessProperty = (BusinessPropertyMetadata)value;

                if (businessProperty != null)
                {
                    Type enumType = MetadataHelper.GetEnumType(businessProperty);
                    if (enumType != null)
                    {
                        return Enum.GetValues(enumType);
                    }
                }
            }

            // Any other input, or a property that MetadataHelper maps to no enum type, gives null
            // rather than an empty array.
            return null;
        }
    }
}
