/*
 * A user-defined category that is also a design category, listing and inserting UDMIShape
 * materials.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IUDMIShapeCategoryProvider : IUserDefinedMaterialCategoryProvider, IDesignMaterialCategoryProvider
    {
        IEnumerable<IUDMIShapeProvider> GetIShapeMaterials();
        IUDMIShapeProvider InsertIShape(ITransactionProvider transaction, UDMIShape item);
    }
}
