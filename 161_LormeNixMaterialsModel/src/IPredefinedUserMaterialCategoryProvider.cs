/*
 * A generic layer that types a predefined user material category's listing by its material class
 * T.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IPredefinedUserMaterialCategoryProvider<T> : IPredefinedUserMaterialCategoryProvider where T : PredefinedUserMaterial
    {
        IEnumerable<IPredefinedUserMaterialProvider<T>> GetPredefinedUserMaterials();
    }
}
