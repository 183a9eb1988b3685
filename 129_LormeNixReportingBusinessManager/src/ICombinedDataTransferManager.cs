using LormeNix.Reporting.BusinessEntities;

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Provides clients with functionality to deal with individual non-composite top-level entities that are linked (indirectly) to their parent.
    /// </summary>
    public interface ICombinedDataTransferManager : IDataTransferManager
    {
        /// <summary>
        /// Triages incoming new entities, if top-level, into those against which the user has to act (handled by the worker method of the implementation) and those that can just get translated.
        /// </summary>
        /// <param name="transactionManager">Transaction to be used for extraction of all data.</param>
        /// <param name="newEntities">Entities to be examined.</param>
        /// <returns>Configurations of the entities which the user has to act, includes matches and statuses.</returns>
        LormeNix.Infrastructure.Entity.ChangedEntity[] DefineChanges(LormeNix.Infrastructure.ManagerBC.TransactionManager transactionManager, System.Collections.Generic.IList<IDataMoverIntegration> newEntities);
    }
}
