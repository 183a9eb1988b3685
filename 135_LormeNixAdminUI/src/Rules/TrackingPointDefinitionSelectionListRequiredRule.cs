/*
 * Requires the selected tracking point definition to have a selection list category whenever its
 * selection list is shown.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Foundation.UI.Validation.Rules;


namespace LormeNix.Admin.UI.Rules
{
    public class TrackingPointDefinitionSelectionListRequiredRule : RuleBase
    {
        public override System.Windows.Controls.ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ConfigureTrackingPointsViewModel vm = Context.DataSource as ConfigureTrackingPointsViewModel;
            if (vm != null)
            {
                if (vm.SelectedTrackingPointDefinition != null)
                {
                    // Passes when the list is hidden or a category id is set. A missing view model
                    // or definition fails, and so does a shown list with no category.
                    if (vm.SelectedTrackingPointDefinition.IsSelectionListShown == false || vm.SelectedTrackingPointDefinition.SelectionListCategoryId != null)
                    {
                        return ValidationResult.ValidResult;
                    }
                }
            }
            return new ValidationResult(false, Message);
        }
    }
}
