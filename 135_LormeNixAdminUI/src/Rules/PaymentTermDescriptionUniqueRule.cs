/*
 * Checks that a payment term description is unique among the terms in the payment terms list view
 * model. The check ignores case and surrounding whitespace. The edited term is first found in the
 * collection and given the typed value, then every other term is compared with that value.
 */
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Admin.UI.Configuration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class PaymentTermDescriptionUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var result = ValidationResult.ValidResult;

            PaymentTermsListViewModel source = Context.DataSource as PaymentTermsListViewModel;
            if (source != null)
            {
                // Equals locates the edited item, and the candidate text is written into it before
                // the comparison pass runs.
                foreach (PaymentTerm letter in source.PaymentTermsCollectionView.SourceCollection)
                {
                    if (letter.Equals(DataItem))
                    {
                        letter.Description = (string)value;
                        break;
                    }
                }
                foreach (PaymentTerm letter in source.PaymentTermsCollectionView.SourceCollection)
                {
                    if (!ManagerBCHelper.HasSameIdentity(DataItem, letter))
                    {
                        // Comparison trims and ignores case, so " Net 30" and "net 30 " clash.
                        if (string.Compare(letter.Description.Trim(), ((string)value).Trim(), true) == 0)
                        {
                            return new ValidationResult(false, Message);
                        }
                    }
                }
            }
            return result;
        }
    }
}
