/*
 * Accepts every value: DoValidate returns the valid result whatever the value or culture is, so a
 * binding that uses this rule never reports an error.
 */
using System.Windows.Controls;
using System.Globalization;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Materials.View.Composite;
using LormeNix.Resources;

namespace LormeNix.Materials.View.Rules
{
    public class CompositeElementQuantityFormulaRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            return ValidationResult.ValidResult;
        }
    }
}
