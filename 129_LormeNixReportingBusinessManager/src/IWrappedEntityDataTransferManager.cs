#region

using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities;

#endregion

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    ///     Defines the contract for the manager implementing the transfer of specific entities which are being wrapped by a
    ///     different class
    /// </summary>
    public interface IWrappedEntityDataTransferManager : IDataTransferManager, IDataManager
    {
        /// <summary>
        ///     Retrieves the changes between the entities being wrapped in the specified entities
        /// </summary>
        ChangedEntity[] RetrieveChanges(IDataMoverIntegration originalEntity, IDataMoverIntegration newEntity);
    }
}
