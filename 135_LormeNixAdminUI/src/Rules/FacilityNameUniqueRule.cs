/*
 * Chooses the name to check from the data source type, then asks the IsFacilityNameUnique custom
 * function whether it is unique; a true result passes. Business overviews and new-business dialogs
 * skip the check. A new organization uses the dialog's Name with an empty Id. A facility overview
 * uses the facility's own Name and Id. Any other source uses the value's text with an empty Id.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Admin.UI.Rules
{
	public class FacilityNameUniqueRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
            if (Context.DataSource is BusinessOverviewViewModel)
            {
                return ValidationResult.ValidResult;
            }

			string organizationName = string.Empty;
			// Stays Guid.Empty unless a facility overview supplies the existing facility's Id.
			Guid id = Guid.Empty;

			if(Context.DataSource is NewOrganizationViewModel)
			{
                NewOrganizationViewModel viewModel = (NewOrganizationViewModel)Context.DataSource;
                if (viewModel.ElementType == LormeNix.Admin.UI.Dialogs.ElementType.Business)
                {
                    return ValidationResult.ValidResult;
                }

                organizationName = viewModel.Name;
			}
			else if(Context.DataSource is FacilityOverviewViewModel)
			{
				// The facility is read through its Organization type to reach Name and Id.
				var organization = (Organization)((FacilityOverviewViewModel)Context.DataSource).Facility;
				organizationName = organization.Name;
				id = organization.Id;
			}
            else
            {
                // Only this branch reads the value argument.
                organizationName = value.ToString();
            }

			var response = TransactionManager.DefaultInstance.ExecuteCustomFunction(FacilityBC.CustomFunction.IsFacilityNameUnique,
                                                      typeof(Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility),
																					  organizationName, id);
			if ((bool)response)
			{
				return ValidationResult.ValidResult;
			}

			return new ValidationResult(false, Message);
		}
	}
}
