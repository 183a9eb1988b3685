using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing;

namespace LormeNix.MaterialManagement.BusinessManagers
{
    /// <summary>
    /// Reads the materials of a composite material's members (part 079 costs them one by one).
    /// </summary>
    public static class CompositeMaterialHelper
    {
        /// <summary>
        /// The member's material in its category, else wherever it is held; null when none.
        /// </summary>
        public static IMaterial GetCompositeMemberItemMaterial(CompositeMemberItem memberItem)
        {
            if (memberItem == null)
                return null;
            return MaterialCategoryManagerBC.GetMaterial(memberItem.MaterialId, memberItem.CategoryId)
                ?? MaterialCategoryManagerBC.GetMaterial(memberItem.MaterialId);
        }
    }
}
