using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The materials users defined in one category. New and altered materials are written with the
    /// category.
    /// </summary>
    public sealed class UserDefinedMaterialCollection : MaterialCollection
    {
        internal UserDefinedMaterialCollection(IUserDefinedMaterialCategoryProvider provider, UserDefinedMaterialCategoryHandle category)
        {
            if (provider == null)
                return;
            foreach (IUserDefinedMaterialProvider materialProvider in provider.GetUserDefinedMaterials(null))
                ActiveList.Add(category.CreateHandle(materialProvider));
        }

        internal override void Commit(Transaction transaction, IMaterialCategoryProvider parentProvider, DataSyncInfo syncInfo)
        {
            var categoryProvider = (IUserDefinedMaterialCategoryProvider)parentProvider;
            foreach (UserDefinedMaterialHandle material in this.Cast<UserDefinedMaterialHandle>())
                material.Commit(transaction, categoryProvider, syncInfo);
        }
    }
}
