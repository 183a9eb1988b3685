/*
 * Checks that a trigger configuration name is unique within its facility. The typed value is
 * written into the selected configuration, and the trigger configuration manager is asked for
 * conflicts. The result starts out invalid, so a missing view model or no selection fails. Only an
 * empty conflict list makes it valid.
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
    public class TriggerNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(false, Message);

            TriggersViewModel viewModel = Context.DataSource as TriggersViewModel;
            if (viewModel != null)
            {
                TriggerConfiguration currentTriggerConfiguration = viewModel.SelectedTriggerConfiguration;
                if (currentTriggerConfiguration != null)
                {
                    string triggerConfigurationNameTextboxInput = value as string;
                    currentTriggerConfiguration.Name = triggerConfigurationNameTextboxInput;
                    // The manager receives the configuration's id, its new name and its facility
                    // id. FacilitiesId is read through Value, so it must hold a value at this
                    // point.
                    var checkResult = ManagerBCMapper.Instance.GetManagerBC<TriggerConfigurationManagerBC, TriggerConfiguration>().CheckTriggerConfigurationNameUnique(currentTriggerConfiguration.Id, currentTriggerConfiguration.Name, currentTriggerConfiguration.FacilitiesId.Value);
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
