/*
 * Finds, across every category in ApplicationModel.ConditionAttributeMapping, the mapping whose Id
 * equals the given mapping's FilterConditionId, and returns that mapping's ConverterType.
 */
using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    public class VariableLeftToFilterValueConverter : OneWayToTargetValueConverter
    {
        #region Methods
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var conditionAttributeMapping = value as ComponentDetailMapping;
            // A null value or one that is not a ComponentDetailMapping gives null.
            if (conditionAttributeMapping == null)
            {
                return null;
            }

            ComponentDetailMapping filterCondition = null;

            // Search through all categories to find the filter condition
            foreach (var categoryEntry in ApplicationModel.ConditionAttributeMapping)
            {
                filterCondition = categoryEntry.Value.FirstOrDefault(c => c.Id == conditionAttributeMapping.FilterConditionId);
                if (filterCondition != null)
                {
                    break; // Exit the loop as soon as the condition is found
                }
            }

            return filterCondition?.ConverterType;
        }
        #endregion
    }
}
