/*
 * Fails when the configuration service finds another business with the same business Id. The value
 * argument is ignored: the whole Business object from the overview view model is passed in.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
    public class CheckBusinessIdUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var validationResult = ValidationResult.ValidResult;
            var business = ((BusinessOverviewViewModel)Context.DataSource).Business;
            // The cast throws if the data source is not a BusinessOverviewViewModel.
            if (BusinessOrganizationConfigurationService.HasDuplicateBusinessId(business))
            {
                return new ValidationResult(false, Message);
            }
            return validationResult;
        }

    }
}
