/*
 * Checks bracket balance across a method's attribute conditions at the row given by DataItem. It
 * sums the lengths of the ParenthesisLeft and ParenthesisRight strings of all earlier conditions,
 * adds the row's own lengths, and compares the totals. Rows not in the list pass.
 */
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Methods;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Administration.BusinessEntities.Calculations;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Rule for the brackets of a method's attribute conditions: no condition closes more than is open before it, and the last one closes all.
    /// </summary>
    public class MethodAttributeParenthesesRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            MethodAttributeCondition condition = DataItem as MethodAttributeCondition;
            if (condition == null || !(Context.DataSource is MethodsViewModel viewModel) || viewModel.Method == null)
            {
                return ValidationResult.ValidResult;
            }

            var conditions = viewModel.Method.AttributeConditions;
            int index = conditions.IndexOf(condition);
            if (index < 0)
            {
                return ValidationResult.ValidResult;
            }

            int left = 0;
            int right = 0;
            for (int i = 0; i < index; i++)
            {
                // Each string's Length is taken as its bracket count, so '((' adds two and null
                // adds none. The characters themselves are not inspected.
                left += conditions[i].ParenthesisLeft?.Length ?? 0;
                right += conditions[i].ParenthesisRight?.Length ?? 0;
            }

            int ownLeft = condition.ParenthesisLeft?.Length ?? 0;
            int ownRight = condition.ParenthesisRight?.Length ?? 0;
            // Rows before the last may leave brackets open but may not close more than are open.
            // With '((' on row 0 and ')' on row 1, row 1 totals 2 against 1 and passes.
            if (index < conditions.Count - 1)
            {
                return left + ownLeft < right + ownRight ? new ValidationResult(false, Message) : ValidationResult.ValidResult;
            }

            // The last row must balance exactly. In the example above, ')' on the last row gives 2
            // against 2 and passes, while leaving it empty gives 2 against 1 and fails.
            return left + ownLeft != right + ownRight ? new ValidationResult(false, Message) : ValidationResult.ValidResult;
        }
    }
}
