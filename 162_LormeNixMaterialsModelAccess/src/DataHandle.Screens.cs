using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// What the materials screens (part 067) ask of the handle: lookups over what it holds, the
    /// checks they make before a delete, and the pushing of a screen's changes from the block it
    /// edits to the blocks of other organizations (by id, and whether it is a business or a
    /// facility), each through that block's own change set.
    /// </summary>
    public sealed partial class DataHandle
    {
        /// <summary>
        /// Whether the consider lists screen shows its sort settings opened, kept for the session.
        /// </summary>
        public bool IsSortConfigExpanded { get; set; }

        public MaterialHandle FindMaterial(MaterialKey key)
        {
            return key == null ? null : MaterialCategoryCollection.Find(key.MaterialCategoryKey)?.FindMaterial(key.EntityID);
        }

        /// <summary>
        /// The materials of the category (or the aggregates, under their type id) that the
        /// facility keeps in inventory.
        /// </summary>
        public IEnumerable<MaterialKey> GetFacilityInventory(FacilityHandle facility, Guid materialCategoryId)
        {
            if (facility?.Block == null)
                return Enumerable.Empty<MaterialKey>();
            return facility.Block.InventoryCollection[materialCategoryId].MaterialIDs.Select(id => new MaterialKey(materialCategoryId, id)).ToList();
        }

        /// <summary>
        /// The stock lengths the material is costed at in the cost categories of the blocks,
        /// lengths within the tolerance counted once.
        /// </summary>
        public HashSet<StockLength> GetMaterialStockLengths(Guid materialId, IEnumerable<Guid> blockIds, float tolerance)
        {
            MaterialKey key = FindMaterialKey(materialId);
            var ids = new HashSet<Guid>(blockIds);
            var lengths = new HashSet<StockLength>(new StockLength.EqualityComparer(tolerance));
            foreach (BlockHandle block in GetConfigurationBlocks().Where(b => ids.Contains(b.Id)))
            {
                foreach (CostCategoryHandle category in block.CostCategoryCollection)
                    lengths.UnionWith(category.GetMaterialStockLengths(key));
            }
            return lengths;
        }

        /// <summary>
        /// The facilities (id, name) that use the scheme as their default; such a scheme may not
        /// be deleted.
        /// </summary>
        public List<Tuple<Guid, string>> GetMaterialSchemeFacilityDefaults(Guid schemeId)
        {
            return _provider.GetMaterialSchemeFacilityDefaults(schemeId);
        }

        /// <summary>
        /// Asks the store whether anything still uses the cost category; message names what does.
        /// Nothing is written: the transaction is not committed.
        /// </summary>
        public bool CanMaterialCostCategoryBeDeleted(Guid costCategoryId, out string message)
        {
            using (Transaction transaction = new Transaction(_provider.BeginTransaction()))
            {
                return _provider.CanMaterialCostCategoryBeDeleted(transaction.Provider, costCategoryId, out message);
            }
        }

        public void ApplyConsiderGroupChanges(IEnumerable<(Guid Id, bool IsBusiness)> organizations,
                                              List<(string oldName, ConsiderGroup group, List<MaterialKey> addedMaterialKeys)> changedGroups,
                                              List<ConsiderGroup> removedGroups)
        {
            BusinessCollection.ApplyConsiderGroupChanges(organizations, removedGroups, changedGroups);
        }

        public void ApplyCostCategoryChanges(IEnumerable<(Guid Id, bool IsBusiness)> organizations,
                                             List<CostCategory> removedCategories,
                                             List<CostCategoryHandle> addedCategories,
                                             List<(string, CostCategory, List<EffectiveDate>, List<EffectiveDateHandle>, List<(DateTime?, EffectiveDate, Dictionary<Guid, (List<Guid>, List<ProductCostHandle>, List<(ProductCost, List<LengthCostHandle>)>)>)>)> changedCategories)
        {
            BusinessCollection.ApplyCostCategoryChanges(organizations, removedCategories, addedCategories, changedCategories);
        }

        public void ApplyInventoryChanges(IEnumerable<(Guid Id, bool IsBusiness)> organizations,
                                          Dictionary<Guid, (IEnumerable<Guid> addedMat, IEnumerable<Guid> removedMat)> changedMaterials,
                                          Dictionary<Guid, Guid> assemblyToConnectorAppCatIds,
                                          (IEnumerable<KeyValuePair<Guid, string>> addedColors, IEnumerable<Guid> removedColors) changedColors,
                                          Dictionary<Guid, MaterialSymbol> changedPrimarySymbols,
                                          Dictionary<Guid, MaterialSymbol> changedSecondarySymbols)
        {
            BusinessCollection.ApplyInventoryChanges(organizations, changedMaterials, assemblyToConnectorAppCatIds, changedColors, changedPrimarySymbols, changedSecondarySymbols);
        }
    }
}
