/*
 * An active facility always passes. For an inactive one, the server-side IsFacilityActiveRequired
 * function is called with the facility Id, and a true result fails. The value being validated is
 * not read.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
	public class FacilityActiveRequiredRule:RuleBase
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
			var overViewViewModel = Context.DataSource as FacilityOverviewViewModel;

			if (overViewViewModel.Facility.Active == Administration.BusinessEntities.ActiveStatus.Active)
			{
				return ValidationResult.ValidResult;
			}

			// The function's result is unboxed as bool below, so it must return a boolean.
			var isActiveOperationProcessAssociated = TransactionManager.DefaultInstance.ExecuteCustomFunction(FacilityBC.CustomFunction.IsFacilityActiveRequired,
			                                          typeof (Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility),
			                                          overViewViewModel.Facility.Id);

			if ((bool)isActiveOperationProcessAssociated)
			{
				return new ValidationResult(false, Message);
			}

			return ValidationResult.ValidResult;
		}
	}
}
