/*
 * Enforces that the last condition row in a labor cost condition list has no operand
 * (OperandType.None). The list is chosen by the data source: either the calculation's Conditions
 * or AttributeConditions, or the category view's ConditionsView. Other rows and other data sources
 * pass.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs.Costing;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Rule for determining if the operand is blank for advanced mode
    /// </summary>
    public class ConditionOperandBlankRule : RuleBase
    {
        /// <summary>
        /// Validates that no Operand is set on the last condition row
        /// </summary>
        /// <param name="value">The OperandType value.</param>
        /// <param name="cultureInfo">culture info</param>
        /// <returns>ValidationResult</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // DataItem is the condition row being validated, and value is that row's OperandType,
            // unboxed directly.
            ConditionBuilder builder = DataItem as ConditionBuilder;
            OperandType operand = (OperandType)value;
           
            if (Context.DataSource is LaborCostCalculationViewModel viewModel && (viewModel.Calculation != null))
            {
                // Attribute rows are looked up in AttributeConditions and all other rows in
                // Conditions, so "last" means last within the row's own list.
                System.Collections.Generic.IList<ConditionBuilder> conditionsCollection = (builder.IsAttributeCondition == false) ? viewModel.Calculation.Conditions : viewModel.Calculation.AttributeConditions;
                int countItems = conditionsCollection.Count;
                // Only the final row is tested. With 3 rows, index 2 equals 3 - 1, so an operand
                // there fails, while rows at indexes 0 and 1 fall through to valid.
                if (conditionsCollection.Contains(builder) && conditionsCollection.IndexOf(builder) == countItems - 1)
                {
                    return (operand != OperandType.None) ? new ValidationResult(false, Message) : ValidationResult.ValidResult;                  
                }
            }
            else if (Context.DataSource is LaborCostCategoryConditionViewModel viewModelCategory)
            {
                int countItems = viewModelCategory.ConditionsView.Count;
                // The same last-position test, applied to the rows of the category view.
                if (viewModelCategory.ConditionsView.IndexOf(builder) == countItems - 1)
                {
                    return (operand != OperandType.None) ? new ValidationResult(false, Message) : ValidationResult.ValidResult;
                }
            }
            // Rows that are not last, and data sources of any other type, are accepted here. The
            // other rows are checked by ConditionOperandRequiredRule.
            return ValidationResult.ValidResult;
        }
    }
}
