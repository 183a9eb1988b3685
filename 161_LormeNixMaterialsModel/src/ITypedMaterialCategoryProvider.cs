/*
 * Types a system material category's listing by its material class T.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface ITypedMaterialCategoryProvider<T> : ISystemMaterialCategoryProvider where T : SystemMaterial
    {
        IEnumerable<ITypedMaterialProvider<T>> GetTypedMaterials();
    }
}
