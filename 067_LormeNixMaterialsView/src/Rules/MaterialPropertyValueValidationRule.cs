/*
 * Checks a value only when validation runs at saving time, and only against the property item
 * selected in the composite properties view model. At any other time, or with no such view model
 * or no selection, the value passes. The value is turned into text with string.Format, so null
 * becomes an empty string, and the selected item's Validate decides.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Materials.View.Composite;

namespace LormeNix.Materials.View.Rules
{
    public class MaterialPropertyValueValidationRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var errorMsg = string.Empty;
            var result = ValidationResult.ValidResult;

            if (Context.CurrentValidationType != ValidationType.SavingTime)
                return result;

            if (!(Context.DataSource is CompositePropertiesViewModel viewModel))
                return result;

            var pi = viewModel.SelectedPropertyItem;
            if (pi == null)
                return result;

            errorMsg = string.Format("{0}", value);
            // The formatted value is checked by the selected property item.
            if (!pi.Validate(errorMsg))
            {
                // This failure carries a fixed text, not Message.
                result = new ValidationResult(false, "Invalid input data");
            }

            return result;
        }
    }
}
