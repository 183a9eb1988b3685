/*
 * A validation rule that passes a value only when every character of its string form is a letter,
 * a digit or an underscore.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class AlphanumericUnderscoreRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;
            if (value != null)
            {
                // char.IsLetterOrDigit accepts any Unicode letter or digit, not only ASCII ones.
                // An empty string passes because All is true on an empty sequence.
                if (value.ToString().All(c => char.IsLetterOrDigit(c) || c == '_'))
                    return ValidationResult.ValidResult;
            }

            // A null value falls through to this line and fails.
            return new ValidationResult(false, Message);
        }
    }
}
