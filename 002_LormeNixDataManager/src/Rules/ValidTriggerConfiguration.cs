/*
 * Rejects a ScheduledTask whose trigger is weekly but has no days selected, and passes every other
 * value and trigger type; setting FormattedMessageId during the call is what marks the failure.
 */
using System.Globalization;
using System.Windows.Controls;
using Microsoft.Win32.TaskScheduler;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.DataManager.Scheduling;

namespace LormeNix.DataManager.Rules
{
    /// <summary>
    /// Validate ScheduledTask.Trigger information.
    /// </summary>
    public sealed class ValidTriggerConfiguration : RuleBase
    {
        #region Public Methods

        /// <summary>
        /// Validate the trigger's configuration.
        /// </summary>
        /// <param name="value">The active ScheduledTask.</param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // Clear out any previously assigned message information.
            FormattedMessageId = null;

            // Values that are not a ScheduledTask, including null, skip the check and come out
            // valid.
            if (value is ScheduledTask schedule)
            {
                if ((schedule.Trigger is WeeklyTriggerInfo weeklyTrigger)
                    && (weeklyTrigger.DaysOfTheWeek == 0))
                {
                    // DaysOfTheWeek is a set of day flags, so zero means no day was chosen.
                    FormattedMessageId = "Validation_Format_WeeklyTriggerInfoMissingDays";
                }
            }

            // The result depends only on whether this call set FormattedMessageId, which is why it
            // is cleared at the start.
            return string.IsNullOrEmpty(FormattedMessageId)
                ? ValidationResult.ValidResult
                : new ValidationResult(false, Message);
        }

        #endregion Public Methods
    }
}
