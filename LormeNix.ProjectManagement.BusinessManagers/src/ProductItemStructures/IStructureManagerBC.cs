using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The structures' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface IStructureManagerBC
    {
        Structure Get(Guid id = default(Guid), long? databaseId = null);

        List<BrokenRule> Update(Structure entity);

        BaseEntity GetParent(BaseEntity entity);

        List<Item> GetItems(BaseEntity structure);

        // The structure links the projects screens make through the contract (part 182).
        List<BrokenRule> LinkStructure(Structure structure, Guid parentStructureId, long parentStructureDbId, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction,
            DateTime modelSyncDateTime = default(DateTime));

        List<BrokenRule> UnlinkStructure(Structure structure);
    }
}
