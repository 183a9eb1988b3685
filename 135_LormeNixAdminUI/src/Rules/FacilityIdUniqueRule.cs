/*
 * Uniqueness comes from the IsFacilityIdUnique custom function, which receives the view model
 * facility's FacilityId and Id. The value argument is unused, so the check sees whatever the view
 * model already holds. A true result passes.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
	public class FacilityIdUniqueRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
			var overViewViewModel = Context.DataSource as FacilityOverviewViewModel;
			var isUnique = TransactionManager.DefaultInstance.ExecuteCustomFunction(FacilityBC.CustomFunction.IsFacilityIdUnique,
			                                          typeof (Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility),
			                                          overViewViewModel.Facility.FacilityId, overViewViewModel.Facility.Id);

			if ((bool) isUnique)
			{
				return ValidationResult.ValidResult;
			}

			return new ValidationResult(false, Message);
		}
	}
}
