/*
 * Fails unless the bound value's string form parses as a double greater than zero.
 */
using System.Globalization;
using LormeNix.Foundation.UI.Validation.Rules;
using System.Windows.Controls;

namespace LormeNix.DataManager.Rules
{
    public class GreaterThanZeroRule : RuleBase
    {
        #region Public Methods

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // Null, unparseable text, zero and negative numbers all fail, while "2.5" passes.
            // Parsing uses the current culture, not the cultureInfo argument.
            if (!double.TryParse(value?.ToString(), out double d) || d <= 0)
            {
                return new ValidationResult(false, this.Message);
            }

            return ValidationResult.ValidResult;
        }
        #endregion
    }
}
