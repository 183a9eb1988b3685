using LormeNix.Reporting.BusinessEntities;
using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Provides clients with functionality to deal with individual entities that have composite identifiers.
    /// </summary>
    public interface ICompositeIdDataTransferManager : IDataTransferManager
    {
        /// <summary>
        /// Local alias for entity types which can be configured to always be overwritten (but for which the user still needs to explicitly request import translation).
        /// </summary>
        bool AlwaysOverwrite { get; }

        /// <summary>
        /// Locates the equivalent entity, based solely on the identifier of the incoming entity.
        /// </summary>
        /// <param name="matchingEntity">Possible match for the database entity.</param>
        /// <param name="availableEntities">Entities that have been translated and accepted as existing in the target system.</param>
        /// <returns>Matching domain entity, if relevant, else returns null.</returns>
        IDataMoverIntegration FindMatchingEntity(IDataMoverIntegration matchingEntity, IEnumerable<IDataMoverIntegration> availableEntities);
    }
}
