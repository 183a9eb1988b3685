using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The user materials of a predefined kind in one category (hybrids, odd sizes). New and
    /// altered materials are written with the category.
    /// </summary>
    public sealed class PredefinedUserMaterialCollection<T, U> : MaterialCollection
        where T : PredefinedUserMaterial
        where U : PredefinedUserMaterialHandle<T>
    {
        internal PredefinedUserMaterialCollection(IPredefinedUserMaterialCategoryProvider<T> provider, PredefinedUserMaterialCategoryHandle<T, U> category)
        {
            if (provider == null)
                return;
            foreach (IPredefinedUserMaterialProvider<T> materialProvider in provider.GetPredefinedUserMaterials())
                ActiveList.Add(category.CreateHandle(materialProvider));
        }

        internal override void Commit(Transaction transaction, IMaterialCategoryProvider parentProvider, DataSyncInfo syncInfo)
        {
            var categoryProvider = (IPredefinedUserMaterialCategoryProvider<T>)parentProvider;
            foreach (U material in this.Cast<U>())
                material.Commit(transaction, categoryProvider, syncInfo);
        }
    }
}
