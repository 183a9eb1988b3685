using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.DataAccess.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of transaction statuses.
    /// </summary>
    public partial class TransactionStatusManagerBC : RootEntityManagerBC<TransactionStatus, TransactionStatusManagerBC>
    {
        protected override bool Realize(TransactionStatus entity)
        {
            return true;
        }

        /// <summary>
        /// The statuses of a configuration block (with the selected one, where one is given), read
        /// through part 083's DAC.
        /// </summary>
        public IEnumerable<TransactionStatusIdValuePair> GetTransactionStatusByBlock(Guid blockId, Guid selectedTransactionStatusId)
        {
            return ((TransactionStatusDAC)DAC).GetTransactionStatusByBlock(blockId, selectedTransactionStatusId).Cast<TransactionStatusIdValuePair>().ToList();
        }
    }
}
