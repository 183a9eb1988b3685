/*
 * Checks that a scheduled event name is unique within its facility. The typed value is written
 * into the selected event, and the scheduled event manager is asked for conflicts. The result
 * starts out invalid, so a missing view model or no selected event fails. Only an empty conflict
 * list from the manager makes it valid.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public sealed class ScheduledEventNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(false, Message);

            ScheduledEventsViewModel viewModel = Context.DataSource as ScheduledEventsViewModel;
            if (viewModel != null)
            {
                ScheduledEvent currentScheduledEvent = viewModel.SelectedScheduledEvent;
                if (currentScheduledEvent != null)
                {
                    string scheduleEventNameTextboxInput = value as string;
                    currentScheduledEvent.Name = scheduleEventNameTextboxInput;
                    // The manager receives the event's id, its new name and its facility id.
                    // FacilitiesId is read through Value, so it must hold a value at this point.
                    var checkResult = ManagerBCMapper.Instance.GetManagerBC<ScheduledEventManagerBC, ScheduledEvent>().CheckScheduledEventNameUnique(currentScheduledEvent.Id, currentScheduledEvent.Name, currentScheduledEvent.FacilitiesId.Value);
                    if (checkResult.Count == 0)
                    {
                        result = ValidationResult.ValidResult;
                    }
                }
            }

            return result;
        }
    }
}
