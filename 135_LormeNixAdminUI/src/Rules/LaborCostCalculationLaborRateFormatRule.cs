/*
 * Checks that a labor rate typed for a labor cost calculation parses as a decimal, unless the text
 * equals the Name of the calculation's ConstantLaborRate.
 */
using System;
using System.Globalization;
using System.Windows.Controls;



using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Admin.UI.Dialogs.Costing;

namespace LormeNix.Admin.UI.Rules
{
    public class LaborCostCalculationLaborRateFormatRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var viewModel = Context.DataSource as LaborCostCalculationViewModel;

            LaborCostCalculation calculation = viewModel.Calculation;
            // Text equal to the current ConstantLaborRate's Name is accepted as is. With no
            // ConstantLaborRate, every non-empty text is parsed.
            if (calculation != null &&
                (calculation.ConstantLaborRate == null || calculation.ConstantLaborRate.Name != ((string)value)))
            {
                decimal laborRate;
                // Empty text passes here; LaborCostCalculationLaborRateRequiredRule fails that
                // case when no ConstantLaborRate is set.
                if (!string.IsNullOrEmpty((string)value) && !Decimal.TryParse((string)value, out laborRate)) 
                {
                    return new ValidationResult(false, Message);
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
