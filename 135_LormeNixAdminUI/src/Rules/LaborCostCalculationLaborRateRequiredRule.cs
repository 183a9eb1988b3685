/*
 * Requires a labor rate for a labor cost calculation. The value fails only when a calculation
 * exists, it has no ConstantLaborRate, and the bound text is null or empty.
 */
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Admin.UI.Dialogs.Costing;

namespace LormeNix.Admin.UI.Rules
{
    public class LaborCostCalculationLaborRateRequiredRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var viewModel = Context.DataSource as LaborCostCalculationViewModel;

            LaborCostCalculation calculation = viewModel.Calculation;
            // Whitespace-only text is not empty here, so it passes this rule;
            // LaborCostCalculationLaborRateFormatRule then fails it, because it cannot be parsed.
            if (calculation != null && calculation.ConstantLaborRate == null && string.IsNullOrEmpty((string)value))
            {
                return new ValidationResult(false, Message);
            }

            return ValidationResult.ValidResult;
        }
    }
}
