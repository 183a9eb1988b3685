/*
 * Checks that the reporting field typed for the selected tracking point definition is unique. The
 * value is written into the definition, and the tracking point definition business component is
 * asked for conflicts. The check passes only when the component is found and returns an empty
 * conflict list. A missing view model, definition or component fails validation.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessLogic.TrackingPoints;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using Infrastructure = LormeNix.Infrastructure;

namespace LormeNix.Admin.UI.Rules
{
    public class TrackingPointDefinitionReportingFieldUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ConfigureTrackingPointsViewModel vm = Context.DataSource as ConfigureTrackingPointsViewModel;

            if (vm != null)
            {
                TrackingPointDefinition definition = vm.SelectedTrackingPointDefinition;
                if (definition != null)
                {
                    string reportingFieldInput = value as string;
                    // The component reads the reporting field from the entity, so this assignment
                    // must come before the check.
                    definition.ReportingField = reportingFieldInput;
                    TrackingPointDefinitionBC bc = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(TrackingPointDefinition).Name) as TrackingPointDefinitionBC;
                    if (bc != null)
                    {
                        if (bc.CheckForUniquenessOfReportingField(definition).Count == 0)
                        {
                            return ValidationResult.ValidResult;
                        }
                    }
                }
            }
            return new ValidationResult(false, Message);
        }
    }
}
