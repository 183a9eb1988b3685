/*
 * Maps the import interface onto the static SQL helper classes: every method casts the incoming
 * transaction to TransactionProvider, passes its arguments unchanged to one helper call and
 * returns whatever that call returns. The only shared state is the DataProvider given at
 * construction. Its Connection goes alongside the transaction to the key lookup, the cost-category
 * deletion check and the substitution rule map. No method validates its arguments or catches
 * errors itself.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class ImportProvider : IImportProvider
    {
        /// <summary>
        /// Supplies the Connection for the helpers that take one as well as the transaction; it is
        /// set once and never replaced.
        /// </summary>
        private readonly DataProvider _dataProvider;

        public ImportProvider(DataProvider dataProvider)
        {
            // Rejecting null here keeps the later Connection reads from hitting a null provider.
            _dataProvider = dataProvider ?? throw new ArgumentNullException(nameof(dataProvider));
        }

        #region IImportProvider

        /// <summary>
        /// The cast to TransactionProvider throws InvalidCastException for any other
        /// ITransactionProvider implementation, and the same holds for every method here. The
        /// idMapper dictionary goes straight to SqlMapMaterial, so any filling of it happens there.
        /// </summary>
        public void MapMaterialIds(ITransactionProvider transaction, IEnumerable<Guid> materialIds, Dictionary<Guid, Guid> idMapper)
        {
            SqlMapMaterial.MapMaterialIds((TransactionProvider)transaction, materialIds, idMapper);
        }

        public Dictionary<Guid, HashSet<Guid>> GetExcludedMaterials(ITransactionProvider transaction)
        {
            return SqlExcludedMaterial.SelectAll((TransactionProvider)transaction);
        }

        public void  CleanMaterialCategoryProperties(ITransactionProvider transaction, MaterialCategory entity)
        {
            SqlPropertyDefinition.CleanProperties((TransactionProvider)transaction, entity);
        }

        public void CleanMaterialPropertyValues(ITransactionProvider transaction, Guid materialId)
        {
            SqlPropertyData.CleanMaterialPropertyValues((TransactionProvider)transaction, materialId);
        }

        public void CleanCompositeMembersAndConfigurations(ITransactionProvider transaction, Guid materialId)
        {
            SqlCompositeConfiguration.CleanCompositeMembersAndConfigurations((TransactionProvider)transaction, materialId);
        }


        /// <summary>
        /// The key is the return value of SqlKey.SelectMaterialKey and the name comes back through
        /// its out parameter; this lookup uses both the transaction and the stored connection.
        /// </summary>
        public Common.MaterialKey GetMaterialKeyAndName(ITransactionProvider transaction, Guid materialId, out string name)
        {
            return SqlKey.SelectMaterialKey((TransactionProvider)transaction, _dataProvider.Connection, materialId, out name);
        }

        /// <summary>
        /// The returned key and all six out values come from the single SqlOddSizeParent.Select
        /// call.
        /// </summary>
        public Common.MaterialKey GetOddSizeParent(ITransactionProvider transaction, Guid materialId, out string name, out string alias, out float actualDepth, out float actualWidth, out float nominalDepth, out float nominalWidth)
        {
            return SqlOddSizeParent.Select((TransactionProvider)transaction, materialId, out name, out alias, out actualDepth, out actualWidth, out nominalDepth, out nominalWidth);
        }

        public Dictionary<Guid, Guid>  GetMappedApplicationCategories(ITransactionProvider transaction)
        {
            return SqlMapApplication.Select((TransactionProvider)transaction);
        }

        public void CleanApplicationMaterials(ITransactionProvider transaction, Guid appCatId)
        {
            SqlApplicationMaterial.CleanMaterials((TransactionProvider)transaction, appCatId);
        }

        public void InsertApplicationMaterials(ITransactionProvider transaction, Guid appCatId, IEnumerable<Guid> materialIds)
        {
            SqlApplicationMaterial.InsertMaterials((TransactionProvider)transaction, appCatId, materialIds);
        }

        public void InsertCompositeMember(ITransactionProvider transaction, Guid parentMaterialId, CompositeMember compositeMember)
        {
            SqlCompositeMember.Insert((TransactionProvider)transaction, parentMaterialId, compositeMember);
        }

        public void InsertCompositeConfiguration(ITransactionProvider transaction, Guid materialId, CompositeConfiguration  compositeConfiguration)
        {
            SqlCompositeConfiguration.Insert((TransactionProvider)transaction, materialId, compositeConfiguration);
        }

        public void CleanConsiderMaterials(ITransactionProvider transaction, Guid considerListId)
        {
            SqlConsiderMaterial.DeleteByConsiderGroup((TransactionProvider)transaction, considerListId);
        }

        public void InsertConsiderMaterials(ITransactionProvider transaction, Guid considerListId, IEnumerable<Guid> materialIds)
        {
            SqlConsiderMaterial.InsertMaterials((TransactionProvider)transaction, considerListId, materialIds);
        }

        public void AddV2InventoryIdMapping(ITransactionProvider transaction, Guid considerListId, string inventoryId)
        {
            SqlEngineering.AddV2InventoryIdMapping((TransactionProvider)transaction, considerListId, inventoryId);
        }

        public bool CanDeleteMaterialScheme(ITransactionProvider transaction, Guid schemeId)
        {
            return SqlImportMaterialSchemes.CanDeleteScheme((TransactionProvider)transaction, schemeId);
        }

        /// <summary>
        /// Returns the helper's verdict and hands its error text back through the out parameter;
        /// this check runs with both the transaction and the stored connection.
        /// </summary>
        public bool CanDeleteMaterialCostCategory(ITransactionProvider transaction, Guid id, out string error)
        {
            return SqlSpecial.CanMaterialCostCategoryBeDeleted((TransactionProvider) transaction, _dataProvider.Connection, id, out error);
        }

        /// <summary>
        /// The design code, XML text, type name and designable-types flags are passed on as given,
        /// with no parsing or range check here.
        /// </summary>
        public void UpdateDesignValues(ITransactionProvider transaction, Guid materialId, byte desCode, string xml, string typeName, Int16 designableTypes)
        {
            SqlImportDesignValue.Update((TransactionProvider)transaction, materialId, desCode, xml, typeName, designableTypes);
        }

        /// <summary>
        /// Looks up the map for one sub-category id using both the transaction and the stored
        /// connection.
        /// </summary>
        public Dictionary<Guid, Guid> GetSubstitutionRuleMap(ITransactionProvider transaction, Guid subCatId)
        {
            return SqlSubstitutionRuleMap.GetSubstitutionRuleMap((TransactionProvider)transaction, _dataProvider.Connection, subCatId);
        }
        #endregion

    }
}
