/*
 * A user-defined category that is also a design category, listing and inserting UDMCShape
 * materials.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IUDMCShapeCategoryProvider : IUserDefinedMaterialCategoryProvider, IDesignMaterialCategoryProvider
    {
        IEnumerable<IUDMCShapeProvider> GetCShapeMaterials();
        IUDMCShapeProvider InsertCShape(ITransactionProvider transaction, UDMCShape item);
    }
}
