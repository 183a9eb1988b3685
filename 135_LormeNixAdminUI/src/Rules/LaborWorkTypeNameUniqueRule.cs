/*
 * Rejects a labor work type name that another work type in LaborWorkTypesSource already uses,
 * comparing trimmed lowercase text. With no view model or no selected work type, the value passes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Admin.UI.Costing;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class LaborWorkTypeNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ValidationResult validationResult = ValidationResult.ValidResult;

            LaborWorkTypeViewModel viewModel = Context.DataSource as LaborWorkTypeViewModel;
            if (viewModel != null)
            {
                var laborWorkType = viewModel.SelectedLaborWorkType;
                if (laborWorkType != null)
                {
                    // ToLower uses the current culture. For example, ' Drilling ' becomes
                    // 'drilling' and matches an item named 'DRILLING'.
                    string valueString = value.ToString().Trim().ToLower();
                    if (
                        viewModel.LaborWorkTypesSource.Any(
                            item =>
                            item.Id != laborWorkType.Id && !string.IsNullOrWhiteSpace(item.Name) &&
                            item.Name.Trim().ToLower().Equals(valueString)))
                    {
                        return new ValidationResult(false, Message);
                    }
                }
            }

            return validationResult;
        }
    }
}
