/*
 * Rejects a tax rate type name that another tax rate type in the same configuration block already
 * uses. The list is read from ApplicationModel.TaxRateTypes, keyed by the edited TaxRateType's
 * ConfigurationBlockId.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class NameUniqueValidationRule : RuleBase
    {
        public override ValidationResult DoValidate(Object value, CultureInfo cultureInfo)
        {
            var detailVM = Context.DataSource as TaxRateTypeDetailsViewModel;
            {
                // Only types in the edited type's configuration block are compared, so the same
                // name may exist in another block.
                foreach (TaxRateType taxRateType in ApplicationModel.TaxRateTypes[detailVM.TaxRateType.ConfigurationBlockId])
                {
                    // HasSameIdentity excludes the edited type itself. String.Equals with an
                    // object argument is ordinal and case-sensitive, so 'VAT' and 'Vat' do not
                    // clash.
                    if (taxRateType.HasSameIdentity(detailVM.TaxRateType) == false && taxRateType.Name.Equals(value))
                    {
                        return new ValidationResult(false, Message);
                    }
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
