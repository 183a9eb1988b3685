using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Invoices
{
    /// <summary>
    /// The manager controller of payment terms.
    /// </summary>
    public class PaymentTermManagerBC : RootEntityManagerBC<PaymentTerm, PaymentTermManagerBC>
    {
        protected override bool Realize(PaymentTerm entity)
        {
            return true;
        }

        /// <summary>
        /// The active payment terms of the block.
        /// </summary>
        public IEnumerable<PaymentTerm> GetActivePaymentTermsByBlock(IConfigurationBlock block)
        {
            return block == null
                ? Enumerable.Empty<PaymentTerm>()
                : GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<PaymentTerm>().Where(term => term.IsActive).ToList();
        }

        /// <summary>
        /// The ids and descriptions of the block's active payment terms, by description.
        /// </summary>
        public IEnumerable<IdValuePair> GetActivePaymentTermNamesByBlock(IConfigurationBlock block)
        {
            return GetActivePaymentTermsByBlock(block).OrderBy(term => term.Description).Select(term => new IdValuePair(term.Id, term.Description)).ToList();
        }
    }
}
