/*
 * Checks that the name typed for the selected sales delivery area is unique among the areas in the
 * list view model. The check ignores case under the current culture and surrounding whitespace.
 * The typed value is written into the selected area first, so the comparison reads it back from
 * that entity.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.Configuration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class SalesDeliveryAreasNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            SalesDeliveryAreasListViewModel vm = Context.DataSource as SalesDeliveryAreasListViewModel;
            if (vm != null)
            {
                if (vm.SelectedSalesDeliveryArea != null)
                {
                    vm.SelectedSalesDeliveryArea.Name = value as string;
                    foreach (SalesDeliveryArea item in vm.SalesDeliveryAreas)
                    {
                        // Items are skipped by identity, so the selected area never matches
                        // itself.
                        if (!vm.SelectedSalesDeliveryArea.HasSameIdentity(item))
                        {
                            // For example, " North " and "north" are treated as the same name.
                            if (String.Equals(item.Name.Trim(), vm.SelectedSalesDeliveryArea.Name.Trim(), StringComparison.CurrentCultureIgnoreCase))
                            {
                                return new ValidationResult(false, Message);
                            }
                        }
                    }
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
