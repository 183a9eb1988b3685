using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Handle over a user material of a predefined kind (hybrids, odd sizes), written with its
    /// category.
    /// </summary>
    public abstract class PredefinedUserMaterialHandle<T> : UserMaterialHandle
        where T : PredefinedUserMaterial
    {
        /// <summary>
        /// The stored material, or null for one not stored yet.
        /// </summary>
        protected new abstract IPredefinedUserMaterialProvider<T> Provider { get; }

        protected PredefinedUserMaterialHandle(IPredefinedUserMaterialProvider<T> provider)
            : base(provider)
        {
        }

        protected PredefinedUserMaterialHandle(MaterialKey key, MaterialType materialType)
            : base(key, materialType)
        {
        }

        protected PredefinedUserMaterialHandle(MaterialKey key, string name, string description, string alias, ApplicationGroup appCatGroup, bool isObsolete)
            : base(key, name, description, alias, appCatGroup, isObsolete)
        {
        }

        internal abstract void Rollback();

        internal abstract IUserMaterialProvider Commit(Transaction transaction, IPredefinedUserMaterialCategoryProvider<T> parentProvider, DataSyncInfo syncInfo);
    }
}
