using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The statuses a new transaction of a facility may start in (the job creator and the tract
    /// screens, part 182).
    /// </summary>
    public partial class TransactionStatusBlockDetailManagerBC
    {
        /// <summary>
        /// The initial status details of the order transaction status block the facility has (its
        /// own, else the nearest of its parents', so a facility inherits its parents' statuses);
        /// none where there is no such block.
        /// </summary>
        public IEnumerable<TransactionStatusBlockDetail> GetInheritableInitialTransactionStatuses(Facility facility)
        {
            IConfigurationBlock block = facility == null ? null : ConfigurationBlockManagerBC.Instance.GetBlock<OTStatusConfigurationBlockElement>(facility.Id);
            if (block == null)
            {
                return Enumerable.Empty<TransactionStatusBlockDetail>();
            }

            return GetTransactionStatusBlockDetails(block).Where(detail => detail.IsInitialStatus).ToList();
        }
    }
}
