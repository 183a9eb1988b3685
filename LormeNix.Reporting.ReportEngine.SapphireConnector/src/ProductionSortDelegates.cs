using System.Collections.Generic;
using LormeNix.Integration.Production;

namespace LormeNix.Reporting.ReportEngine.SapphireConnector
{
    /// <summary>
    /// Fills the caller's list of production groups with the ids of the groups a sort created.
    /// </summary>
    public delegate void CreateProductionGroupListDelegate(IEnumerable<long> productionGroupIds);

    /// <summary>
    /// The ids of the production groups in the caller's list.
    /// </summary>
    public delegate IEnumerable<long> GetProductionGroupIDsDelegate();

    /// <summary>
    /// Fills the caller's list of sorted entities with the groups of an entity sort.
    /// </summary>
    public delegate void CreateProductionSortedEntityListDelegate(IEnumerable<IProductionEntityGroup> sortedEntityGroups);

    public delegate void ClearProductionSortedEntityListDelegate();

    public delegate void ClearProductionGroupListDelegate();

    public delegate void ClearProductionSortedMemberListDelegate();
}
