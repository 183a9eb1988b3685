using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
	/// <summary>
	/// Applies only when the facility's delivery cost methods include the formula-based method; then a
	/// calculation formula must be selected.
	/// </summary>
	public class DeliveryCostCalculationFormulaRequiredRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
            var viewModel = Context.DataSource as FacilityDeliveryTabViewModel;
            
            // When the view model is missing, the rule passes instead of failing.
            if (viewModel == null || 
				!viewModel.Facility.DeliveryCostCalculationMethods.HasFlag(DeliveryCostMethod.FormulaBased) || 
                viewModel.SelectedDeliveryCostCalculationFormula != null)
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, Message);
        }
	}
}
