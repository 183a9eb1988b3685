/*
 * Names a material cost scheme handle or a list of handles. A single handle or a one-item list
 * shows the handle's name. A list with more than one item shows the "differs" resource text, and
 * anything else shows empty text. When material cost schemes are not suppressed above branch
 * level, the name is formatted with a suffix saying whether the handle is a category (a proxy) or
 * a scheme.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Fusion.Resources;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Admin.UI.Converters
{
    public class MaterialCostSchemeNameConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string valueName = string.Empty;

            var costScheme = value as MaterialCostSchemeHandle;
            if (costScheme != null)
            {
                valueName = GetNameFromCostScheme(costScheme);
            }
            else
            {
                // Only a List of MaterialCostSchemeHandle is recognised. Any other collection
                // type, or an empty list, gives empty text.
                var costSchemeList = value as List<MaterialCostSchemeHandle>;
                if (costSchemeList != null && costSchemeList.Any())
                {
                    // Any list with more than one item shows the "differs" text, even if the items
                    // name the same scheme.
                    if (costSchemeList.Count > 1)
                    {
                        valueName = Resource.OTStructureMatCost_Differs;
                    }
                    else if (costSchemeList.First() != null)
                    {
                        valueName = GetNameFromCostScheme(costSchemeList.First());
                    }
                }
            }
            return valueName;
        }

        private string GetNameFromCostScheme(MaterialCostSchemeHandle materialCostScheme)
        {
            var resultingName = string.Empty;
            // The suppression setting is checked on each call, with null as the control argument.
            bool suppressMaterialCosts = new FeatureSuppressionSettingsHelper().GetIsControlSuppressedAboveLevel(null, FeatureSuppressionTypes.MaterialCostSchemes, FeatureSuppressionLevel.Branch);
            if (suppressMaterialCosts)
            {
                resultingName = materialCostScheme.Name;
            }
            else
            {
                // IsProxy picks the category label and otherwise the scheme label. Example: a
                // non-proxy handle named "Standard" fills MaterialCostCategoryNameFormat with
                // "Standard" and the scheme label.
                string resultName = materialCostScheme.IsProxy ? Resource.MaterialCostCategoryType_Category : Resource.MaterialCostCategoryType_Scheme;
                resultingName = string.Format(Resource.MaterialCostCategoryNameFormat, materialCostScheme.Name, resultName);
            }
            return resultingName;
        }
    }
}
