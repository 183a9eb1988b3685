/*
 * Gathers the low-level steps an import runs. These are mapping incoming material ids, clearing
 * and re-inserting a material's properties, composite members and configurations, application and
 * consider-list materials, and recording inventory mappings. Every member takes an
 * ITransactionProvider as its first argument, so a whole import can run in one transaction. Each
 * Clean member takes the same owning id as its Insert partner, so a caller can clear a list and
 * refill it within that transaction.
 */
using LormeNix.Materials.Common;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IImportProvider
    {
        /// <summary>
        /// The method returns void, so the idMapper dictionary the caller supplies is the only
        /// result it can hand back directly.
        /// </summary>
        void MapMaterialIds(ITransactionProvider transaction, IEnumerable<Guid> materialIds, Dictionary<Guid, Guid> idMapper);

        /// <summary>
        /// Maps each Guid key to a set of excluded material ids; the HashSet keeps each id once per
        /// key.
        /// </summary>
        Dictionary<Guid, HashSet<Guid>> GetExcludedMaterials(ITransactionProvider transaction);

        void CleanMaterialCategoryProperties(ITransactionProvider transaction, MaterialCategory materialCategory);
        void CleanMaterialPropertyValues(ITransactionProvider transaction, Guid materialId);
        void CleanCompositeMembersAndConfigurations(ITransactionProvider transaction, Guid materialId);

        MaterialKey GetMaterialKeyAndName(ITransactionProvider transaction, Guid materialId, out string name);
        /// <summary>
        /// Returns the key of the odd-size parent and passes back its name, alias, and actual and
        /// nominal depth and width through out parameters, so one call yields eight values.
        /// </summary>
        MaterialKey GetOddSizeParent(
            ITransactionProvider transaction,
            Guid materialId,
            out string name,
            out string alias,
            out float actualDepth,
            out float actualWidth,
            out float nominalDepth,
            out float nominalWidth);
        Dictionary<Guid, Guid> GetMappedApplicationCategories(ITransactionProvider transaction);
        void CleanApplicationMaterials(ITransactionProvider transaction, Guid appCatId);
        void InsertApplicationMaterials(ITransactionProvider transaction, Guid appCatId, IEnumerable<Guid> materialIds);

        void InsertCompositeMember(ITransactionProvider transaction, Guid parentMaterialId, CompositeMember compositeMember);
        void InsertCompositeConfiguration(ITransactionProvider transaction, Guid materialId, CompositeConfiguration compositeConfiguration);

        void CleanConsiderMaterials(ITransactionProvider transaction, Guid considerListId);
        void InsertConsiderMaterials(ITransactionProvider transaction, Guid considerListId, IEnumerable<Guid> materialIds);

        void AddV2InventoryIdMapping(ITransactionProvider transaction, Guid considerListId, string inventoryId);

        bool CanDeleteMaterialScheme(ITransactionProvider transaction, Guid schemeId);

        /// <summary>
        /// Has the same shape as CanMaterialCostCategoryBeDeleted on IDataProvider: a bool answer
        /// plus a message through error.
        /// </summary>
        bool CanDeleteMaterialCostCategory(ITransactionProvider transaction, Guid id, out string error);

        /// <summary>
        /// desCode is a byte and designableTypes a short, and the design values arrive as an xml
        /// string together with a type name.
        /// </summary>
        void UpdateDesignValues(ITransactionProvider transaction, Guid materialId, byte desCode, string xml, string typeName, short designableTypes);
        Dictionary<Guid, Guid> GetSubstitutionRuleMap(ITransactionProvider transaction, Guid subCatId);
    }
}
