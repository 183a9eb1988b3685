/*
 * Shows the material cost scheme assigned by a category-facility link. The scheme is loaded by the
 * link's category id through the materials costs API. It is then formatted by a shared
 * MaterialCostSchemeToStringConverter, which returns either its name or its type label depending
 * on the same converter parameter. Other values, or a link whose scheme is not found, show the
 * value's ToString text.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Admin.UI.Converters
{
    public class MaterialCostCategoryFacilityToNameConverter : OneWayToTargetValueConverter
    {
        /// <summary>
        /// A single static instance serves every instance of this converter. The shown string
        /// converter keeps no fields.
        /// </summary>
        static MaterialCostSchemeToStringConverter _materialCostSchemeToStringConverter = new MaterialCostSchemeToStringConverter();

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The fallback is the raw value's text, kept when the value is not a link or no scheme
            // is returned.
            string defaultValue = value.ToString();
            var mcsf = value as MaterialCostCategoryFacility;
            if (mcsf != null)
            {
                var materialCostScheme = MaterialApi.Costs.GetMaterialCostScheme(mcsf.MaterialCostCategoriesId);
                if (materialCostScheme != null)
                {
                    defaultValue = (string)_materialCostSchemeToStringConverter.Convert(materialCostScheme, targetType, parameter, culture);
                }
            }

            return defaultValue;
        }
    }
}
