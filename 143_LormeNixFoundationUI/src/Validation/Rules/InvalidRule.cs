/*
 * Rejects every value with the base Message, running at the raw proposed value step.
 */
using System.Windows.Controls;
using System.Globalization;

namespace LormeNix.Foundation.UI.Validation.Rules
{
    internal sealed class InvalidRule : RuleBase
    {
        public InvalidRule() : base(ValidationStep.RawProposedValue, false)
        {
        }

        public override System.Windows.Controls.ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            return new ValidationResult(false, Message);
        }
    }
}
