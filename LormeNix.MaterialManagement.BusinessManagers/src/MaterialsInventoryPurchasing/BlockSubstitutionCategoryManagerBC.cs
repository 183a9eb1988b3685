using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of the substitution categories of a costing configuration block.
    /// </summary>
    public static class BlockSubstitutionCategoryManagerBC
    {
        public static void GetByParent(ConfigurationBlock block, IList<BlockSubstitutionCategory> categories)
        {
            if (block == null)
                return;
            foreach (var model in DataModel.Instance.BlockSubstitutionCategoryCache.GetByParent(block.Id).Where(m => m.IsValid))
            {
                categories.Add(model.Entity);
            }
        }
    }
}
