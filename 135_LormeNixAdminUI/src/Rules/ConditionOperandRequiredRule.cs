/*
 * Complements ConditionOperandBlankRule: every condition row except the last must have an operand
 * other than OperandType.None. The row list is chosen by the data source and, for calculations, by
 * the row's attribute flag. The last row and unrelated data sources pass.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs.Costing;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Collections;
using LormeNix.Administration.BusinessEntities;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Rule for determining if an Operator is required for all but the last condition in advanced editor mode
    /// </summary>
    public class ConditionOperandRequiredRule : RuleBase
    {
        /// <summary>
        /// Validates if the Operand is required for a condition
        /// </summary>
        /// <param name="value">The OperandType value.</param>
        /// <param name="cultureInfo">culture info</param>
        /// <returns>ValidationResult</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ConditionBuilder builder = DataItem as ConditionBuilder;
            // The bound value is unboxed straight to OperandType.
            OperandType operand = (OperandType)value;
          
            if (Context.DataSource is LaborCostCalculationViewModel viewModel && (viewModel.Calculation != null))
            {
                // Attribute rows are positioned within AttributeConditions and all others within
                // Conditions.
                System.Collections.Generic.IList<ConditionBuilder> conditionsCollection = (builder.IsAttributeCondition == false) ? viewModel.Calculation.Conditions : viewModel.Calculation.AttributeConditions;
                int countItems = conditionsCollection.Count;
                // With 3 rows, indexes 0 and 1 satisfy < 2 and need an operand, while index 2
                // skips to valid. The Contains check means a row outside the list is not tested
                // here.
                if (conditionsCollection.Contains(builder) && conditionsCollection.IndexOf(builder) < countItems -1)
                {
                    return (operand == OperandType.None) ? new ValidationResult(false, Message) : ValidationResult.ValidResult;
                }
            }
            else if (Context.DataSource is LaborCostCategoryConditionViewModel viewModelCategory)
            {
                int countItems = viewModelCategory.ConditionsView.Count;
                // The same position test, applied to the category view's rows.
                if (viewModelCategory.ConditionsView.IndexOf(builder) < countItems - 1)
                {
                    return (operand == OperandType.None) ? new ValidationResult(false, Message) : ValidationResult.ValidResult;
                }
            }

            // The last row and other data sources reach this point and pass.
            return ValidationResult.ValidResult;
        }
    }
}
