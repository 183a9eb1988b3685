using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    public abstract partial class MaterialCategoryHandle
    {
        /// <summary>
        /// The category's material that the key names; null where the key names another category
        /// or no active material of this one.
        /// </summary>
        public MaterialHandle Find(MaterialKey materialKey)
        {
            return materialKey != null && materialKey.MaterialCategoryKey == Id ? MaterialCollection.Find(materialKey.EntityID) : null;
        }
    }
}
