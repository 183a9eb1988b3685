/*
 * Defines the root data-access contract for the materials model. From one object a caller opens a
 * transaction, reaches the key, import and engineering helpers, and lists or inserts top-level
 * records such as businesses, manufacturers, symbols, categories and property types. Each record
 * comes back wrapped in its own provider interface, and that provider's Update and Delete members
 * carry on the work for the record. Write members take an ITransactionProvider from
 * BeginTransaction. Many read members take one too, so reads and writes can share one unit of
 * work. ITransactionProvider exposes Commit and Dispose, so the caller is the one who ends the
 * transaction.
 */
using LormeNix.Foundation.Utilities.SymbolsLibrary;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IDataProvider : IPartCodeParentProvider, IProvider
    {
        /// <summary>
        /// Errors is a plain mutable List, so any holder of the provider can read it or append to
        /// it.
        /// </summary>
        List<string> Errors { get; }
        IDataContext DataContext { get; }
        IKeyProvider KeyProvider { get; }
        IImportProvider ImportProvider { get; }

        /// <summary>
        /// Opens the transaction that the Insert, Update and Delete calls below take as their first
        /// argument.
        /// </summary>
        ITransactionProvider BeginTransaction();

        List<IBusinessProvider> GetBusinesses(ITransactionProvider transaction);

        List<IFacilityCostingProvider> GetFacilityCostings();
        IFacilityCostingProvider InsertFacilityCosting(ITransactionProvider transaction, FacilityCosting facilityCosting);

        List<IManufacturerProvider> GetManufacturers();
        IManufacturerProvider GetManufacturer(Guid manufacturerId);
        IManufacturerProvider InsertManufacturer(ITransactionProvider transaction, Manufacturer manufacturer);

        List<IMaterialAliasProvider> GetMaterialAliases(ITransactionProvider transaction);
        IMaterialAliasProvider GetMaterialAlias(ITransactionProvider transaction, MaterialAlias alias);
        void UpdateMaterialAliases(ITransactionProvider transaction, IEnumerable<MaterialAlias> aliasesToUpdate);
        void DeleteAllMaterialAliases(ITransactionProvider transaction);

        List<ISymbolProvider> GetSymbols(ITransactionProvider transaction);
        ISymbolProvider InsertSymbol(ITransactionProvider transaction, Symbol symbol);

        List<IApplicationCategoryProvider> GetApplicationCategories(ITransactionProvider transaction);
        IApplicationCategoryProvider InsertApplicationCategory(ITransactionProvider transaction, ApplicationCategory item);

        List<IMaterialCategoryProvider> GetActiveMaterialCategories(ITransactionProvider transaction);
        List<IMaterialCategoryProvider> GetObsoleteMaterialCategories(ITransactionProvider transaction);
        IMaterialCategoryProvider InsertMaterialCategory(ITransactionProvider transaction, MaterialCategory item);

        List<IPropertyTypeProvider> GetPropertyTypes(ITransactionProvider transaction);
        IPropertyTypeProvider InsertPropertyType(ITransactionProvider transaction, PropertyType propertyType);

        List<ICompositePropertyTypeProvider> GetCompositePropertyTypes(ITransactionProvider transaction);
        ICompositePropertyTypeProvider InsertCompositePropertyType(ITransactionProvider transaction, CompositePropertyType compositePropertyType);

        /// <summary>
        /// The result is a HashSet, so stock lengths that are equal by StockLength's equality
        /// appear only once. The float tolerance is passed through together with the material id
        /// and the block ids.
        /// </summary>
        System.Collections.Generic.HashSet<StockLength> GetStockLengths(Guid materialId, IEnumerable<Guid> idBlocks, float tolerance);

        ExternalMaterialLookup GetExternalMaterialLookup();
        ConnectorLookup GetConnectorLookup();
        List<Tuple<Guid, string>> GetMaterialSchemeFacilityDefaults(Guid schemeId);

        IEnumerable<KeyValuePair<Guid, byte>> GetRequiredApplicationCategories(ITransactionProvider transaction);
        IEnumerable<Guid> GetConsiderFacilities(Guid considerGroupId);
        IEnumerable<SubstitutionRule> GetSubstitutionRules();

        /// <summary>
        /// The bool is the answer, and the out parameter error carries the message that goes with
        /// it.
        /// </summary>
        bool CanMaterialCostCategoryBeDeleted(ITransactionProvider transaction, Guid costCategoryId, out string error);

        IEngineeringProvider GetEngineeringProvider();
    }
}
