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

        IEnumerable<Item> GetItems(BaseEntity structure);
    }
}
