/*
 * Formats a material cost scheme handle as text. With the converter parameter "type", in any
 * letter case, it yields the category or scheme label depending on IsProxy. With any other
 * parameter, or none, it yields the handle's name. Values of other types give empty text.
 */
using System;
using System.Globalization;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Fusion.Resources;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Admin.UI.Converters
{
    public class MaterialCostSchemeToStringConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string defaultValue = string.Empty;
            string param = string.Empty;

            if (parameter != null)
            {
                // The parameter is lowercased, so "Type" and "TYPE" both select the type label.
                param = parameter.ToString().ToLower();
            }

            var materialCostScheme = value as MaterialCostSchemeHandle;
            if (materialCostScheme != null)
            {
                if (param == "type")
                {
                    // A proxy handle is shown as a category, and a non-proxy handle as a scheme.
                    defaultValue = materialCostScheme.IsProxy ? Resource.MaterialCostCategoryType_Category : Resource.MaterialCostCategoryType_Scheme;
                }
                else
                {
                    defaultValue = materialCostScheme.Name;
                }
            }

            return defaultValue;
        }
    }
}
