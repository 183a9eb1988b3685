using System.Data.SqlTypes;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The shallow-read structures' members the projects controller (part 182) calls through the contract.
    /// </summary>
    public partial interface IStructureManagerBC
    {
        SqlBinary UpdateShallowLoadedStructure(Structure structure);
    }
}
