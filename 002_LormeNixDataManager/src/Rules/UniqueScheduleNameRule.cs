using System.Globalization;
using LormeNix.Foundation.UI.Validation.Rules;
using System.Windows.Controls;
using LormeNix.DataManager.Scheduling;

namespace LormeNix.DataManager.Rules
{
    /// <summary>
    /// A rule to determine whether the scheduled task name is unique.
    /// </summary>
    public class UniqueScheduleNameRule : RuleBase
    {
        #region Public Methods

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // Any existing name fails, including the task's own name when it is edited; an empty
            // string throws in ContainsSchedule, so it is not looked up.
            if (value is not null && !string.IsNullOrEmpty(value.ToString()) && ScheduledTasksManager.Instance.ContainsSchedule(value.ToString()))
            {
                return new ValidationResult(false, this.Message);
            }
            return ValidationResult.ValidResult;
        }
        #endregion
    }
}
