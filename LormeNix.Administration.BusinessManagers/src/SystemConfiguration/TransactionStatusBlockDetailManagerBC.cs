using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of transaction status block details.
    /// </summary>
    public class TransactionStatusBlockDetailManagerBC : RootEntityManagerBC<TransactionStatusBlockDetail, TransactionStatusBlockDetailManagerBC>
    {
        protected override bool Realize(TransactionStatusBlockDetail entity)
        {
            return true;
        }

        /// <summary>
        /// The block's transaction status details.
        /// </summary>
        public IEnumerable<TransactionStatusBlockDetail> GetTransactionStatusBlockDetails(IConfigurationBlock block)
        {
            return GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<TransactionStatusBlockDetail>().ToList();
        }
    }
}
