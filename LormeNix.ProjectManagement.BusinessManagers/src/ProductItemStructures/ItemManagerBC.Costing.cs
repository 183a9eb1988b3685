using System;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The costing reads of an item named in a stored structure (the management costing API, part
    /// 153), through the item business controller's custom functions (part 180).
    /// </summary>
    public partial class ItemManagerBC
    {
        /// <summary>
        /// The id and material cost category id of the structure's item with this name; each null
        /// where none is found.
        /// </summary>
        public Tuple<Guid?, Guid?> GetItemsIdAndMatCostCatIdByNameAndStructureId(string itemName, long? structureDbId)
        {
            return (Tuple<Guid?, Guid?>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                ItemBC.CustomFunction.GetItemsIdAndMatCostCatIdByNameAndStructureId, typeof(Item), itemName, structureDbId);
        }

        /// <summary>
        /// The labor cost scheme of the structure's item with this name; null where it has none.
        /// </summary>
        public Guid? GetLaborCostSchemeId(string itemName, long? structureDbId)
        {
            return (Guid?)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                ItemBC.CustomFunction.GetLaborCostSchemeIdByItemNameAndStructureId, typeof(Item), itemName, structureDbId);
        }
    }
}
