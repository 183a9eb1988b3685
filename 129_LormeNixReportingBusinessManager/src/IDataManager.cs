using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessManagers.Helpers;
using System;

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Base interface for system management functionalities.
    /// </summary>
    public interface IDataManager
    {
        /// <summary>
        /// Builds a new parentid to entities cache and returns it. Needs to be called if querying by parent identifiers is desired.
        /// </summary>
        /// <param name="transactionManager">Transaction to be used.</param>
        /// <param name="availableEntities">Associated entities, used to help acquire all relevant data.</param>
        /// <returns>The cache built.</returns>
        Object BuildParentIdCache(TransactionManager transactionManager, DataTransferEntities availableEntities);
    }
}
