using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The statuses of a facility (the transaction status update of the projects screens, part 182).
    /// </summary>
    public partial class TransactionStatusBlockDetailManagerBC
    {
        /// <summary>
        /// The status details of the order transaction status block the facility has (its own,
        /// else the nearest of its parents'); none where there is no such block.
        /// </summary>
        public IEnumerable<TransactionStatusBlockDetail> GetTransactionStatusBlockDetails(Guid facilityId)
        {
            IConfigurationBlock block = ConfigurationBlockManagerBC.Instance.GetBlock<OTStatusConfigurationBlockElement>(facilityId);
            return block == null ? Enumerable.Empty<TransactionStatusBlockDetail>() : GetTransactionStatusBlockDetails(block);
        }
    }
}
