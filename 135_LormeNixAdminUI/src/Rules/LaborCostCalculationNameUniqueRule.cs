/*
 * Rejects a labor cost calculation name that another calculation in the view model's
 * SelectedCategory already uses, checking every calculation except the one being edited.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Admin.UI.Dialogs.Costing;

namespace LormeNix.Admin.UI.Rules
{
    public class LaborCostCalculationNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            LaborCostCalculationViewModel viewModel = Context.DataSource as LaborCostCalculationViewModel;

            IEnumerable<LaborCostCalculation> calculations = viewModel.SelectedCategory.LaborCostCalculations;
            LaborCostCalculation calculation = viewModel.Calculation;

            // The scan stops at the first clash.
            foreach (var calc in calculations)
            {
                // String.CompareTo with an object argument compares by the current culture and is
                // case-sensitive, so 'Setup' and 'setup' do not collide.
                if (calc != calculation && calc.Name.CompareTo(value) == 0)
                {
                    return new ValidationResult(false, Message);
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
