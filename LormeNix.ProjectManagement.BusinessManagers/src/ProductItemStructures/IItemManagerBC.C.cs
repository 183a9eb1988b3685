using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The item manager's members the projects screens (part 182) call through the contract.
    /// </summary>
    public partial interface IItemManagerBC
    {
        IEnumerable<Item> GetItems(BaseEntity parent, bool includeChildItems = true);
    }
}
