/*
 * Reports the first broken production tracking point selection rule for the selected tracking
 * point facility. The tracking point facility business component computes the broken rules. That
 * component is looked up by entity type name in the default data context. If it is missing, or no
 * facility is selected, the value passes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessLogic.TrackingPoints;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Admin.UI.Rules
{
    public class TrackingPointDefinitionProductionTPSelectionsRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ConfigureTrackingPointsViewModel vm = Context.DataSource as ConfigureTrackingPointsViewModel;

            if (vm != null && vm.SelectedTrackingPointFacility != null)
            {
                TrackingPointFacilityBC bc = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(TrackingPointFacility).Name) as TrackingPointFacilityBC;
                if (bc != null)
                {
                    // Only the first broken rule is surfaced, even when several are returned.
                    var brokenRule = bc.IsProductionTrackingPointValid(vm.SelectedTrackingPointFacility).FirstOrDefault();
                    if (brokenRule != null)
                    {
                        // The message id and its details are stored on the inherited properties.
                        // The id is then resolved through the global resources and formatted with
                        // those details.
                        FormattedMessageId = brokenRule.MessageOrMessageID;
                        FormattedMessageParameters = brokenRule.MessageDetails.ToArray();
                        return new ValidationResult(false, String.Format(GlobalResources.GetString(FormattedMessageId), FormattedMessageParameters));
                    }
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
