/*
 * Rejects a reporting field value that another labor work type in LaborWorkTypesSource already
 * uses, comparing trimmed lowercase text. With no view model or no selected work type, the value
 * passes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Admin.UI.Costing;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class LaborWorkTypeReportingFieldUniqueRule : RuleBase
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
                    // Example: ' Dept_A ' becomes 'dept_a' and clashes with another item whose
                    // ReportingField is 'DEPT_A'.
                    string valueString = value.ToString().Trim().ToLower();
                    if (
                        viewModel.LaborWorkTypesSource.Any(
                            item =>
                                item.Id != laborWorkType.Id && !string.IsNullOrWhiteSpace(item.ReportingField) &&
                                item.ReportingField.Trim().ToLower().Equals(valueString)))
                    {
                        return new ValidationResult(false, Message);
                    }
                }
            }

            return validationResult;
        }
    }
}
