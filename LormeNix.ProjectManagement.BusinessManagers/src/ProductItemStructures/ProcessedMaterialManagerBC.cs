using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The processed materials' contract, as the projects shell (part 182) registers it; no file
    /// calls a member of it yet.
    /// </summary>
    public interface IProcessedMaterialManagerBC
    {
    }

    /// <summary>
    /// The manager controller of processed materials (material pieces).
    /// </summary>
    public class ProcessedMaterialManagerBC : RootEntityManagerBC<MaterialPiece, ProcessedMaterialManagerBC>, IProcessedMaterialManagerBC
    {
        protected override bool Realize(MaterialPiece entity)
        {
            return true;
        }
    }
}
