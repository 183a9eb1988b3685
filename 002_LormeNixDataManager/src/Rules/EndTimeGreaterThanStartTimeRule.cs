/*
 * Fails when the bound end time is not strictly later than the StartDate of the selected scheduled
 * task's trigger.
 */
using LormeNix.Foundation.UI.Validation.Rules;
using System;
using System.Globalization;
using System.Windows.Controls;

namespace LormeNix.DataManager.Rules
{
    public class EndTimeGreaterThanStartTimeRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (value is DateTime endTime)
            {
                if (Context.DataSource is TaskSchedulingViewModel viewModel && viewModel.SelectedScheduledTask?.Trigger != null)
                {
                    var startTime = viewModel.SelectedScheduledTask.Trigger.StartDate;
                    // Equal times fail too, so an end of 09:00 against a start of 09:00 is
                    // rejected. A value that is not a DateTime, another data source, or no
                    // selected task or trigger all pass.
                    if (endTime <= startTime)
                    {
                        return new ValidationResult(false, Message);
                    }
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
