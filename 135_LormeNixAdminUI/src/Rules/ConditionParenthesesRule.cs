/*
 * Checks the parenthesis grouping of one labor cost condition row against running totals of the
 * opening and closing parentheses in the rows before it. The list comes from the calculation's
 * Conditions or AttributeConditions (chosen by the row's attribute flag), or from the category
 * view's source collection. A non-final row fails when the prior rows have no excess closing
 * parentheses and the row would close more than is open. The final row must bring the totals into
 * balance.
 */
using System.Collections;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs.Costing;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class ConditionParenthesesRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ConditionBuilder builder = DataItem as ConditionBuilder;
            IList conditionList = null;
            if (Context.DataSource is LaborCostCalculationViewModel viewModel && (viewModel.Calculation != null))
            {
                conditionList = (builder.IsAttributeCondition == false) ? viewModel.Calculation.Conditions : viewModel.Calculation.AttributeConditions;
            }
            else if (Context.DataSource is LaborCostCategoryConditionViewModel viewModelCategory)
            {
                // A source collection that is not an IList leaves conditionList null, and the row
                // then passes.
                conditionList = viewModelCategory.ConditionsView.SourceCollection as IList;
            }
           
            if ( builder != null && conditionList != null)
            {
                int parenthesisLeftCount = 0;
                int parenthesisRightCount = 0;
                foreach (ConditionBuilder item in conditionList)
                {
                    // ParenthesisLeft and ParenthesisRight are strings whose length is the count,
                    // so "((" counts as 2 and null counts as 0.
                    int countLeftParenthesis = (item.ParenthesisLeft is null) ? 0 : item.ParenthesisLeft.Length;
                    int countRightParenthesis = (item.ParenthesisRight is null) ? 0 : item.ParenthesisRight.Length;
                    // Only rows before the validated one are summed. The loop breaks on reaching
                    // it, so later rows never affect the result.
                    if (item != builder)
                    {
                       parenthesisLeftCount += countLeftParenthesis;
                       parenthesisRightCount += countRightParenthesis;
                    }
                    else
                    {
                        int countItems = conditionList.IndexOf(builder);
                        // Middle row example: prior rows give 2 left and 0 right, and this row is
                        // ")", so 2 < 1 is false and the row is valid. A first row of ")" gives 0
                        // >= 0 and 0 < 1, so it is invalid.
                        if(countItems < conditionList.Count - 1)
                        {
                            // Check to see if the given parenthesis values exceed those of the previous conditions
                            if (parenthesisLeftCount >= parenthesisRightCount && parenthesisLeftCount + countLeftParenthesis < parenthesisRightCount + countRightParenthesis)
                            {
                                 return new ValidationResult(false, Message);
                            }
                        }
                        else if (countItems == conditionList.Count - 1)
                        {
                            // If this is the last condition then the right count must equal the left count (i.e. balance "(" with ")")
                            if (parenthesisLeftCount + countLeftParenthesis != parenthesisRightCount + countRightParenthesis)
                            {
                                return new ValidationResult(false,Message);
                            }
                        }
                        break;
                    }
                }
            }
            // If the row is never found in the list, or the builder or list is null, no decision
            // is made and the row is valid.
            return ValidationResult.ValidResult;
        }
    }
}
