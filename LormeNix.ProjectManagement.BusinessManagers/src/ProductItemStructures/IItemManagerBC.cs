using System;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The items' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface IItemManagerBC
    {
        Item Get(Guid id = default(Guid), long? databaseId = null);
    }
}
