/*
 * Rejects a date that already appears among the effective date window's existing dates, and shows
 * an error box as well as returning the failure.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Materials.View.PriceSchedule;

namespace LormeNix.Materials.View.Rules
{
    public class EffectiveDateUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var returnResult = ValidationResult.ValidResult;
            // A value that is not a DateTime, or any other data source, passes unchecked.
            var viewModel = Context.DataSource as EffectiveDateWindow.ViewModel;

            if (viewModel != null && value is DateTime)
            {
            var dt = (DateTime)value;
                foreach (var date in viewModel.ExistingDates)
                {

                    // Both dates are formatted with the current culture's short date pattern, so
                    // the time of day is ignored; 3 May 09:00 matches 3 May 17:30. The loop stops
                    // at the first match, so the box shows once.
                    if (date.ToShortDateString() == dt.ToShortDateString())
                    {
                        returnResult = new ValidationResult(false, Message);
                        MessageBoxEx.ShowErrorMessage(Message);
                        break;
                    }
                }
            }
            return returnResult;

        }
    }
}
