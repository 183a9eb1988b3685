/*
 * Rejects a site name that appears, ignoring case, on more than one site in the
 * ConfigureSitesViewModel's list.
 */
using LormeNix.Foundation.UI.Validation.Rules;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Shared;

namespace LormeNix.Projects.UI.Rules
{
    public class SiteNameUniqueRule : RuleBase
    {
        public override System.Windows.Controls.ValidationResult DoValidate(
            object value,
            System.Globalization.CultureInfo cultureInfo
        )
        {
            var result = System.Windows.Controls.ValidationResult.ValidResult;

            // A single matching site passes and any second match fails; for example, sites Main
            // and MAIN with the value main count 2. The data source is dereferenced directly, so
            // it must be a ConfigureSitesViewModel.
            if (
                (
                    from x in (Context.DataSource as ConfigureSitesViewModel)
                        .Sites
                    where
                        string.Equals(
                            x.Name,
                            value.ToString(),
                            System.StringComparison.OrdinalIgnoreCase
                        )
                    select x
                ).Count() > 1
            )
            {
                result = new System.Windows.Controls.ValidationResult(false, Message);
            }

            return result;
        }
    }
}
