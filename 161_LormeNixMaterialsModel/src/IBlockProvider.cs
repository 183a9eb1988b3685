/*
 * Entry point to one Block's materials data. It lists and inserts cost categories, consider
 * groups, and default, accumulation, consumption and cost schemes. It also reaches inventory,
 * color lists, material symbols and substitution groups. Most list getters take a transaction,
 * while lookups of one item by Guid do not. Each Insert returns a provider wrapping the new item.
 */
using System.Collections.Generic;
using LormeNix.Materials.Common;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface IBlockProvider : IProvider
    {
        #region Public Properties

        Block Block { get; }

        #endregion

        #region Other Public Methods

        List<ICostCategoryProvider> GetCostCategories(ITransactionProvider transaction);

        ICostCategoryProvider InsertCostCategory(ITransactionProvider transaction, CostCategory item);

        List<IConsiderGroupProvider> GetConsiderGroups(ITransactionProvider transaction);

        IConsiderGroupProvider InsertConsiderGroup(ITransactionProvider transaction, ConsiderGroup item);

        List<IMaterialDefaultSchemeProvider> GetMaterialDefaultSchemes(ITransactionProvider transaction);

        /// <summary>
        /// Looks up one scheme by id without a transaction, unlike the list getter above.
        /// </summary>
        IMaterialDefaultSchemeProvider GetMaterialDefaultScheme(System.Guid id);

        IMaterialDefaultSchemeProvider InsertMaterialDefaultScheme(ITransactionProvider transaction, MaterialDefaultScheme item);

        /// <summary>
        /// Takes only the transaction, with no id or item argument.
        /// </summary>
        void DeleteMaterialDefaultSchemes(ITransactionProvider itransaction);

        List<IAccumulationSchemeProvider> GetAccumulationSchemes(ITransactionProvider transaction);

        IAccumulationSchemeProvider InsertAccumulationScheme(ITransactionProvider transaction, AccumulationScheme item);

        List<ILengthConsumptionSchemeProvider> GetLengthConsumptionSchemes(ITransactionProvider transaction);

        ILengthConsumptionSchemeProvider InsertLengthConsumptionScheme(ITransactionProvider transaction, LengthConsumptionScheme item);

        List<IQuantityConsumptionSchemeProvider> GetQuantityConsumptionSchemes(ITransactionProvider transaction);

        IQuantityConsumptionSchemeProvider InsertQuantityConsumptionScheme(ITransactionProvider transaction, QuantityConsumptionScheme item);

        List<ICostConsumptionSchemeProvider> GetCostConsumptionSchemes(ITransactionProvider transaction);

        ICostConsumptionSchemeProvider InsertCostConsumptionScheme(ITransactionProvider transaction, CostConsumptionScheme item);

        List<IMaterialCostSchemeProvider> GetMaterialCostSchemes(ITransactionProvider transaction);

        IMaterialCostSchemeProvider InsertMaterialCostScheme(ITransactionProvider transaction, MaterialCostScheme item);

        /// <summary>
        /// Inventory settings are looked up by the material category's Guid.
        /// </summary>
        IMaterialCategoryInventoryProvider GetMaterialCategoryInventory(System.Guid matCatId);

        IMaterialCategoryInventoryProvider InsertMaterialCategoryInventory(ITransactionProvider transaction, MaterialCategoryInventory item);

        /// <summary>
        /// Returns a plain InventoryList rather than a provider, and inserting takes only material
        /// Guids.
        /// </summary>
        InventoryList GetInventoryList(ITransactionProvider transaction);

        void InsertInventoryList(ITransactionProvider transaction, IEnumerable<System.Guid> materialIds);

        List<IColorListProvider> GetColorLists(ITransactionProvider transaction);

        /// <summary>
        /// Symbol lists are addressed by display index and name, and come in separate primary and
        /// secondary getters.
        /// </summary>
        IMaterialSymbolListProvider GetPrimaryMaterialSymbolList(byte displayIndex, string name);

        IMaterialSymbolListProvider GetSecondaryMaterialSymbolList(byte displayIndex, string name);

        void DeleteAllMaterialSymbols(ITransactionProvider transaction);

        /// <summary>
        /// Targets one material by Guid at one display index.
        /// </summary>
        void ReplaceMaterialSymbol(ITransactionProvider transaction, byte displayIndex, System.Guid materialId, MaterialSymbol materialSymbol);

        List<ISubstitutionGroupProvider> GetSubstitutionGroups(ITransactionProvider transaction);

        ISubstitutionGroupProvider GetSubstitutionGroup(System.Guid id);

        #endregion
    }
}
