/*
 * Mirrors MethodAttributeOperandBlankRule: every attribute condition before the last one of the
 * selected method must have an operand other than None. The last condition, and conditions outside
 * the list, pass.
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
    /// Rule for a method's attribute conditions: each but the last needs an operand that joins it to the next.
    /// </summary>
    public class MethodAttributeOperandRequiredRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            MethodAttributeCondition condition = DataItem as MethodAttributeCondition;
            if (condition != null && Context.DataSource is MethodsViewModel viewModel && viewModel.Method != null)
            {
                var conditions = viewModel.Method.AttributeConditions;
                // With three conditions, indices 0 and 1 need an operand. A single condition is
                // never checked, since 0 is not below 0.
                if (conditions.Contains(condition) && conditions.IndexOf(condition) < conditions.Count - 1)
                {
                    // The bound value is cast directly, so it must be a QueryFilterOperand.
                    return (QueryFilterOperand)value == QueryFilterOperand.None ? new ValidationResult(false, Message) : ValidationResult.ValidResult;
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
