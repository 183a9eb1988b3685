using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The tract structures' members the projects shell (part 182) calls through the contract.
    /// </summary>
    public partial interface IStructureManagerBC
    {
        List<BrokenRule> UnsetStructureFromMaster(Structure structure);
    }
}
