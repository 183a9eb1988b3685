using System;
using System.Collections.Generic;
using LormeNix.ManagementApp.Interfaces.Production;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The groups' manager, as the production integration service (part 150) is handed it: the
    /// production state of a structure's or a production group's groups.
    /// </summary>
    public interface IGroupManagerBC
    {
        ProductionStatus GetProductionStatusByStructureId(long structureId);

        ProductionStatus GetProductionStatusByProductionGroupId(long groupId);

        /// <summary>
        /// The structure's groups, each group's id to its database id.
        /// </summary>
        Dictionary<Guid, long> GetGroupIdsFromStructureId(long structureId);
    }
}
