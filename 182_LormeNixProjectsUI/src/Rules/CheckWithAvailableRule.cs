/*
 * Rejects a numeric entry that the invoicing view model reports as outside its available range,
 * using the rule's own Message. Text that does not parse as a decimal, such as "abc", passes. Any
 * value also passes when the data source is not an InvoicingViewModel.
 */
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.Resources;
using LormeNix.Projects.UI.Groups;

namespace LormeNix.Projects.UI.Rules
{
    public class CheckWithAvailableRule : RuleBase
    {
        public override System.Windows.Controls.ValidationResult DoValidate(
            object value,
            System.Globalization.CultureInfo cultureInfo
        )
        {
            var result = System.Windows.Controls.ValidationResult.ValidResult;

            InvoicingViewModel context = Context.DataSource as InvoicingViewModel;

            decimal tryValue = default(decimal);

            if (decimal.TryParse(value.ToString(), out tryValue))
            {
                if (context != null && !context.IsWithinAvailableRange(this, tryValue))
                {
                    result = new System.Windows.Controls.ValidationResult(false, Message);
                }
            }

            return result;
        }
    }
}
