/*
 * Checks that a tax rate group name is not used by any other tax rate group stored under the same
 * configuration block as the group in the details view model. The stored groups are fetched from
 * the tax rate group manager on every call.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class TaxRateGroupNameUniqueValidationRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            TaxRateGroupDetailsViewModel viewModel = Context.DataSource as TaxRateGroupDetailsViewModel;
            var taxRateGroups = ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>().GetByParent((LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)viewModel.TaxRateGroup.ConfigurationBlock, new List<TaxRateGroup>());
            foreach (TaxRateGroup existingTaxRateGroup in taxRateGroups)
            {
                // Identity, not reference, excludes the group being edited. The name test is an
                // exact, case-sensitive match with no trimming.
                if (!existingTaxRateGroup.HasSameIdentity(viewModel.TaxRateGroup))
                {
                    if (existingTaxRateGroup.Name.Equals(value))
                    {
                        return new ValidationResult(false, Message);
                    }
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
