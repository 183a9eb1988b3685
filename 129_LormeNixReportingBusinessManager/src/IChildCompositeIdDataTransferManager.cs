using LormeNix.Reporting.BusinessEntities;

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Provides clients with functionality to deal with individual child entities that have composite identifiers.
    /// </summary>
    public interface IChildCompositeIdDataTransferManager : ICompositeIdDataTransferManager
    {
        /// <summary>
        /// Locates the equivalent entity, based solely on the confirmed match of the child entity.
        /// </summary>
        /// <param name="matchingEntity">Possible match for the database entity.</param>
        /// <param name="parentEntity">Parent entity being translated.</param>
        /// <param name="importMode">Import mode that applies to this translation.</param>
        /// <param name="parentIsDependency">Whether the parent is a dependency.</param>
        /// <param name="transactionManager">Transaction that applies to the translation.</param>
        /// <param name="transferTarget">Transfer target that applies to the translation.</param>
        /// <param name="availableEntities">Entities that have been translated and accepted as existing in the target system.</param>
        /// <returns>Matching domain entity, if relevant, else returns null.</returns>
        IDataMoverIntegration FindMatchingEntity(IDataMoverIntegration matchingEntity, IDataMoverIntegration parentEntity, LormeNix.Common.BusinessManagers.SystemConfiguration.ImportMode importMode, bool parentIsDependency, LormeNix.Infrastructure.ManagerBC.TransactionManager transactionManager, Helpers.TransferTargetInfo transferTarget, Helpers.DataTransferEntities availableEntities);
    }
}
