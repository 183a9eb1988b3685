/*
 * Validates the factor value of a labor cost calculation whose FactorType is Constant. The text
 * must parse as a decimal and must not be zero when the operator is Divide; other factor types
 * pass unchecked.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Admin.UI.Dialogs.Costing;

namespace LormeNix.Admin.UI.Rules
{
    public class LaborCostCalculationFactorValueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ValidationResult validationResult = ValidationResult.ValidResult;

            // The direct cast requires the data source to be a LaborCostCalculationViewModel.
            LaborCostCalculation calculation = ((LaborCostCalculationViewModel)Context.DataSource).Calculation;
            if (calculation != null && calculation.FactorType == FactorType.Constant)
            {
                decimal constantValue;
                // TryParse gets no culture here, so it parses with the current culture. Because &&
                // binds before ||, '0' fails only with Divide, while 'abc' fails with any
                // operator.
                if (!Decimal.TryParse(value.ToString(), out constantValue) ||
                    calculation.FactorOperator == OperatorType.Divide && constantValue == decimal.Zero)
                {
                    return new ValidationResult(false, Message);
                }
            }

            return validationResult;
        }
    }
}
