/*
 * Requires an initial selection list value for the selected tracking point facility when the
 * definition shows a selection list and the set-initial-value option is checked.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Foundation.UI.Validation.Rules;


namespace LormeNix.Admin.UI.Rules
{
    public class TrackingPointFacilitySelectionListInitialValueRequiredRule : RuleBase
    {
        public override System.Windows.Controls.ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ConfigureTrackingPointsViewModel vm = Context.DataSource as ConfigureTrackingPointsViewModel;
            if (vm != null)
            {
                if (vm.SelectedTrackingPointFacility != null)
                {
                    // Passes if the list is hidden, the option is unchecked, or an initial value
                    // id is set. With no view model or no facility selected, it fails.
                    if (vm.SelectedTrackingPointDefinition.IsSelectionListShown == false || vm.IsSetInitialValueChecked == false ||
                        (vm.IsSetInitialValueChecked == true && vm.SelectedTrackingPointFacility.SelectionListInitialValueId != null))
                    {
                        return ValidationResult.ValidResult;
                    }
                }
            }
            return new ValidationResult(false, Message);
        }
    }
}
