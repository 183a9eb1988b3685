/*
 * Flags a work-day schedule whose name is already used by another available schedule in the
 * exceptions view model. Without a selected schedule, or with any other data source, the result is
 * valid.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
  public sealed class WorkDayScheduleNameUniqueRule : RuleBase
  {
    #region Public Methods

    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      ValidationResult validationResult = ValidationResult.ValidResult;
      var context = Context.DataSource;

      if (context is WorkDayExceptionsViewModel viewModel)
      {
        if (viewModel.SelectedWorkDaySchedule != null)
        {
          // The check reads the selected schedule's Name rather than the value being validated,
          // and compares case-sensitively, so "Summer" and "summer" do not clash.
          if (viewModel.AvailableWorkDaySchedules.Any(x => x.Id != viewModel.SelectedWorkDaySchedule.Id && x.Name == viewModel.SelectedWorkDaySchedule.Name))
          {
            validationResult = new ValidationResult(false, Resource.WorkDaySchedule_UniqueNameMessage);
          }
        }
      }

      return validationResult;
    }

    #endregion Public Methods
  }
}
