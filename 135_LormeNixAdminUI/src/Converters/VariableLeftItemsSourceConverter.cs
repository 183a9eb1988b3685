/*
 * Chooses the items source for a list from a LaborCostCalculationViewModel in values[0] and a
 * ComponentDataType in values[1]. FilterInt gives CalculationsConditionsAttributesView, Method
 * gives AvailableCalculations, and Category gives Categories.
 */
using System;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Admin.UI.Dialogs.Costing;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    public class VariableLeftItemsSourceConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values must hold at least two entries, since both indexes are read. A missing view
            // model, a values[1] that is not a ComponentDataType, or any data type other than the
            // three handled ones yields null.
            LaborCostCalculationViewModel viewModel = values[0] as LaborCostCalculationViewModel;

            // Use a single return statement
            return (viewModel == null || !(values[1] is ComponentDataType)) ? (object)null
                : ((LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.ComponentDataType)((ComponentDataType)values[1]) == ComponentDataType.FilterInt)
                ? viewModel.CalculationsConditionsAttributesView
                : ((LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.ComponentDataType)((ComponentDataType)values[1]) == ComponentDataType.Method)
                    ? viewModel.AvailableCalculations
                    : ((LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.ComponentDataType)((ComponentDataType)values[1]) == ComponentDataType.Category)
                        ? viewModel.Categories
                        : null; // Returns null if none of the conditions match.
        }
    }
}
