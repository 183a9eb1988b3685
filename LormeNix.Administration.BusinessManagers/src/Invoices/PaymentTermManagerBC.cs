using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.Entity;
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
        /// Every payment term (active or not) of the organization's payment term block, the
        /// nearest one up its parents; none where it has no such block.
        /// </summary>
        public EntityCollection<PaymentTerm> GetPaymentTermsByHomeFacility(IOrganization organization)
        {
            IConfigurationBlock block = organization == null ? null : ConfigurationBlockManagerBC.Instance.GetBlock<PaymentTermConfigurationBlockElement>(organization);
            return block == null
                ? new EntityCollection<PaymentTerm>()
                : new EntityCollection<PaymentTerm>(GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<PaymentTerm>().ToList());
        }

        /// <summary>
        /// The ids and descriptions of the block's active payment terms, by description.
        /// </summary>
        public IEnumerable<IdValuePair> GetActivePaymentTermNamesByBlock(IConfigurationBlock block)
        {
            return GetActivePaymentTermsByBlock(block).OrderBy(term => term.Description).Select(term => new IdValuePair(term.Id, term.Description)).ToList();
        }

        /// <summary>
        /// The ids and descriptions of the active payment terms of the organization's payment term
        /// block (the nearest one up its parents), by description; none where it has no such block.
        /// </summary>
        public IEnumerable<IdValuePair> GetActivePaymentTermNamesByOrganization(IOrganization organization)
        {
            IConfigurationBlock block = organization == null ? null : ConfigurationBlockManagerBC.Instance.GetBlock<PaymentTermConfigurationBlockElement>(organization);
            return GetActivePaymentTermNamesByBlock(block);
        }
    }
}
