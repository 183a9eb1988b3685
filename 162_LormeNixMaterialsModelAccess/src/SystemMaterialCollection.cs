using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The materials of a category of system materials, as the catalogue ships them. They are not
    /// written back (their aliases are stored through the alias list).
    /// </summary>
    public sealed class SystemMaterialCollection<T, U> : MaterialCollection
        where T : SystemMaterial
        where U : TypedMaterialHandle<T>
    {
        internal SystemMaterialCollection(ITypedMaterialCategoryProvider<T> provider, TypedMaterialCategoryHandle<T, U> category)
        {
            if (provider == null)
                return;
            foreach (ITypedMaterialProvider<T> materialProvider in provider.GetTypedMaterials())
                ActiveList.Add(category.CreateHandle(materialProvider));
        }

        internal override void Commit(Transaction transaction, IMaterialCategoryProvider parentProvider, DataSyncInfo syncInfo)
        {
        }
    }
}
