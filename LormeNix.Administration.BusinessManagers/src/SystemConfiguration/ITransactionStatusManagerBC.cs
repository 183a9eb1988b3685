using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.DataAccess.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The contract of <see cref="TransactionStatusManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface ITransactionStatusManagerBC
    {
        TransactionStatus Get(Guid id = default(Guid), long? databaseId = null);

        /// <summary>
        /// The entity of this id (and database id); with <paramref name="safe"/>, null where it can't be read
        /// instead of an error (the manager controller's safe read).
        /// </summary>
        TransactionStatus Get(Guid id, long? databaseId, bool safe);
        IEnumerable<TransactionStatusIdValuePair> GetTransactionStatusByBlock(Guid blockId, Guid selectedTransactionStatusId);
    }
}
