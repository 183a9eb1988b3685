using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API.BusinessLogic;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;
using IMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;
using IMaterialProduct = LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct;
using IFastener = LormeNix.MaterialManagement.BusinessInterfaces.IFastener;
using IProprietaryMaterial = LormeNix.Materials.ModelAccess.Interface.IProprietaryMaterial;
using ExternalMaterialMapping = LormeNix.Materials.Model.ExternalMaterialMapping;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// Contains methods to get Material Management information.
    /// </summary>
    public sealed class DefinitionsAPI
    {
        /// <summary>
        /// Single shared instance; the constructor is private, so every caller goes through this
        /// property.
        /// </summary>
        internal static DefinitionsAPI Instance { get; } = new DefinitionsAPI();

        /// <summary>
        /// Fixed identifier for the system-defined mapping source. Alternate-id lookups and
        /// GetAlternateID(material, true) key their external mappings on it.
        /// </summary>
        private readonly Guid _systemID = new Guid("AB13EBE1-59B0-44D6-86CB-680706853DF4");

        /// <summary>
        /// Captured once, when the singleton is built. MaterialApi.Instance must already be usable
        /// at that moment, and later calls keep using this same handle.
        /// </summary>
        private readonly DataHandle _dataHandle = MaterialApi.Instance.DataHandle;

        /// <summary>
        /// Private constructor prevents external instantiation.
        /// </summary>
        private DefinitionsAPI()
        {
        }

        /// <summary>
        /// Returns an enumeration of Material Categories that implement the specified MaterialClassType.
        /// </summary>
        /// <param name="matClassType">
        /// The MaterialClassType to search for.
        /// </param>
        /// <returns>
        /// An enumeration of MaterialCategoryHandles for every Material Category that implements the specified MaterialClassType.
        /// </returns>
        public IEnumerable<MaterialCategoryHandle> GetMaterialCategory(MaterialClassType matClassType)
        {
            // Relies on MaterialClassType values lining up with MaterialType values. The cast
            // converts by number, not by name.
            return GetMaterialCategory((MaterialType)matClassType);
        }

        /// <summary>
        /// Returns an enumeration of Material Categories that implement the specified MaterialType.
        /// </summary>
        /// <param name="materialType">
        /// The MaterialType to search for.
        /// </param>
        /// <returns>
        /// An enumeration of MaterialCategoryHandles for every Material Category that implements the specified MaterialType.
        /// </returns>
        public IEnumerable<MaterialCategoryHandle> GetMaterialCategory(MaterialType materialType)
        {
            // Lazy query: the collection is scanned again on every enumeration, so callers see the
            // categories as they are when they iterate.
            return _dataHandle.MaterialCategoryCollection.Where(matCat => matCat.MaterialTypes.Contains(materialType));
        }

        /// <summary>
        /// Retrieves a matching material category derived from a Id.
        /// </summary>
        /// <param name="materialCategoriesId">
        /// A material category Id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MaterialCategoryHandle"/> matching the specified Id or null.
        /// </returns>
        public MaterialCategoryHandle GetMaterialCategory(Guid materialCategoriesId)
        {
            // Returns null when no category has this Id. An empty Guid gets no special treatment
            // here.
            return _dataHandle.MaterialCategoryCollection.FirstOrDefault(matCat => matCat.Id == materialCategoriesId);
        }

        /// <summary>
        /// Retrieves a matching obsolete material category derived from a Id.
        /// </summary>
        /// <param name="materialCategoriesId">
        /// A material category Id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MaterialCategoryHandle"/> matching the specified Id or null.
        /// </returns>
        public MaterialCategoryHandle GetObsoleteMaterialCategory(Guid materialCategoriesId)
        {
            return _dataHandle.GetObsoleteMaterialCategory(materialCategoriesId);
        }

        /// <summary>
        /// Retrieves a matching material category model derived from a Id.
        /// </summary>
        /// <param name="matCatId">
        /// A material category Id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MaterialCategoryModel"/> matching the specified Id or null.
        /// </returns>
        public MaterialCategoryModel GetMaterialCategoryModel(Guid matCatId)
        {
            // An empty Guid returns null without touching the cache. Any other Id goes to the
            // cache indexer, which decides what a missing entry yields.
            return (matCatId == Guid.Empty) ? null : DataModel.Instance.MaterialCategoryCache[matCatId];
        }

        /// <summary>
        /// Retrieves a material by its Id from the specified material category.
        /// </summary>
        /// <param name="materialCategory">
        /// A material category within which to search for the specified material.
        /// </param>
        /// <param name="materialsId">
        /// A material Id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MaterialHandle"/> matching the specified Id or null.
        /// </returns>
        public MaterialHandle FindMaterial(MaterialCategoryHandle materialCategory, Guid materialsId)
        {
            // A null category gives null rather than an exception, so the Guid overload below can
            // pass an unmatched category straight through.
            return materialCategory?.MaterialCollection.FirstOrDefault(mat => mat.Id == materialsId);
        }

        /// <summary>
        /// Retrieves a material by its Id from the specified material category.
        /// </summary>
        /// <param name="materialCategoriesId">
        /// A material category Id.
        /// </param>
        /// <param name="materialsId">
        /// A material Id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MaterialHandle"/> matching the specified Id or null.
        /// </returns>
        public MaterialHandle FindMaterial(Guid materialCategoriesId, Guid materialsId)
        {
            MaterialCategoryHandle matCat = _dataHandle.MaterialCategoryCollection.FirstOrDefault(mc => mc.Id == materialCategoriesId);
            return FindMaterial(matCat, materialsId);
        }

        /// <summary>
        /// Retrieves a material by its key.
        /// </summary>
        /// <param name="materialKey">
        /// A material key.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MaterialHandle"/> matching the specified Id or null.
        /// </returns>
        public MaterialHandle FindMaterial(MaterialKey materialKey)
        {
            // Only the key's category Id and entity Id are used. Both must match for a handle to
            // come back.
            return FindMaterial(materialKey.MaterialCategoryKey, materialKey.EntityID);
        }

        /// <summary>
        /// Retrieves a material by its key.
        /// </summary>
        /// <param name="materialKey">
        /// A material key.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MaterialModel"/> matching the specified key or null.
        /// </returns>
        public MaterialModel FindMaterialModel(MaterialKey materialKey)
        {
            return DataModel.Instance.MaterialCache[materialKey];
        }

        /// <summary>
        /// Retrieves the product by its key
        /// </summary>
        /// <param name="key"> The material key. </param>
        /// <returns> An instance of <see cref="IMaterialModel"/> matching the specified key or null. </returns>
        public IMaterialModel FindProductModel(MaterialKey key)
        {
            IMaterialModel model;

            // Aggregate products are kept in their own cache, keyed by entity Id alone. Every
            // other category goes through the material cache with the full key.
            if (key.MaterialCategoryKey == AggregateProduct.TypeId)
            {
                model = DataModel.Instance.AggregateMaterialCache[key.EntityID];
            }
            else
            {
                model = DataModel.Instance.MaterialCache[key];
            }

            return model;
        }

        /// <summary>
        /// Retrieves a material by its Id.
        /// </summary>
        /// <param name="matCatId">
        /// The material category Id to search.
        /// </param>
        /// <param name="materialId">
        /// A material Id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MaterialModel"/> matching the specified Id or null.
        /// </returns>
        /// <remarks>
        /// The matCatId may be null in which case a MaterialCategoryHandle is obtained by searching each materialCategroy for a material with the specified material Id.
        /// </remarks>
        public MaterialModel FindMaterialModel(Guid? matCatId, Guid materialId)
        {
            MaterialKey key;

            // A null or empty category Id both fall back to searching every category for the
            // material Id.
            if (matCatId.HasValue && matCatId.Value != Guid.Empty)
            {
                key = new MaterialKey(matCatId.Value, materialId);
            }
            else
            {
                // The key found this way may be invalid. FindMaterialModel(key) then decides the
                // result without any validity check here.
                key = DataModel.Instance.DataHandle.FindMaterialKey(materialId);
            }

            return FindMaterialModel(key);
        }

        /// <summary>
        /// Retrieves a material by its Id.
        /// </summary>
        /// <param name="materialId">
        /// A material Id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="IMaterial"/> matching the specified Id or null.
        /// </returns>
        public IMaterial FindIMaterial(Guid materialId)
        {
            return FindMaterialModel(null, materialId)?.Entity;
        }

        /// <summary>
        /// Retrieves a material by its Id.
        /// </summary>
        /// <param name="matCatId">
        /// The material category Id to search.
        /// </param>
        /// <param name="materialId">
        /// A material Id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="IMaterial"/> matching the specified Id or null.
        /// </returns>
        /// <remarks>
        /// The matCatId may be null in which case a MaterialCategoryHandle is obtained by searching each materialCategroy for a material with the specified material Id.
        /// </remarks>
        public IMaterial FindIMaterial(Guid? matCatId, Guid materialId)
        {
            return FindMaterialModel(matCatId, materialId)?.Entity;
        }

        /// <summary>
        /// Retrieves an IMaterial by its key.
        /// </summary>
        /// <param name="key">The material key.</param>
        /// <returns>
        /// An instance of <see cref="IMaterial" /> matching the specified key or null.
        /// </returns>
        public IMaterial FindIMaterial(MaterialKey key)
        {
            return FindMaterialModel(key)?.Entity;
        }

        /// <summary>
        /// Retrieves an IMaterialProduct by its key.
        /// </summary>
        /// <param name="key">The material key.</param>
        /// <returns>
        /// An instance of <see cref="IMaterialProduct" /> matching the specified key or null.
        /// </returns>
        public IMaterialProduct FindProduct(MaterialKey key)
        {
            return FindProductModel(key)?.Entity;
        }

        /// <summary>
        /// Retrieves an enumeration of the material categories handles.
        /// </summary>
        /// <returns>
        /// An enumeration of MaterialCategoryHandles.
        /// </returns>
        public IEnumerable<MaterialCategoryHandle> GetMaterialCategories()
        {
            return _dataHandle.MaterialCategoryCollection;
        }

        /// <summary>
        /// Retrieves a list of the material categories models.
        /// </summary>
        /// <returns>
        /// An enumeration of MaterialCategoryModels.
        /// </returns>
        public List<MaterialCategoryModel> GetMaterialCategoryModels()
        {
            // Invalid and obsolete categories are filtered out here, unlike GetMaterialCategories,
            // which returns the handle collection unfiltered. The list is a snapshot taken at call
            // time.
            return DataModel.Instance.MaterialCategoryCache.Where(mc => mc.IsValid && !mc.IsObsolete).ToList();
        }

        /// <summary>
        /// Retrieves a list of the user defined material categories.
        /// </summary>
        /// <returns>
        /// An enumeration of MaterialCategoryHandles.
        /// </returns>
        public IList<MaterialCategoryHandle> GetUserDefinedMaterialCategories()
        {
            // Copies the non-predefined categories into a new collection, so the caller can change
            // the result without touching the underlying collection.
            return new EntityCollection<MaterialCategoryHandle>(GetMaterialCategories().Where(mc => !mc.IsPredefined));
        }

        /// <summary>
        /// Retrieves a list of the materials for the specified material category.
        /// </summary>
        /// <param name="materialCategory">
        /// The material category.
        /// </param>
        /// <returns>
        /// An enumeration of MaterialHandles.
        /// </returns>
        public IEnumerable<MaterialHandle> GetMaterials(MaterialCategoryHandle materialCategory)
        {
            // Returns null, not an empty sequence, when the category is null.
            return materialCategory?.MaterialCollection;
        }

        /// <summary>
        /// Retrieves a list of materials for the specified material category.
        /// </summary>
        /// <param name="mCategory">The material category.</param>
        /// <param name="org">The organization.</param>
        /// <param name="isInventoryOnly">True for only inventory Materials.</param>
        /// <returns>An enumeration of MaterialHandles.</returns>
        public IEnumerable<MaterialHandle> GetMaterials(MaterialCategoryHandle mCategory, IOrganization org, bool isInventoryOnly)
        {
            IEnumerable<MaterialHandle> materials = null;

            if (mCategory != null)
            {
                // Outside inventory mode the organization is ignored. It is only read when
                // inventory filtering is asked for.
                if (isInventoryOnly == false)
                {
                    materials = GetMaterials(mCategory);
                }
                else
                {
                    var blockHandle = MaterialApi.Instance.GetCostingConfigurationBlock(org);
                    // The block returns key/value pairs of active inventory materials for the
                    // category. Only the handles are kept.
                    materials = blockHandle.GetActiveInventoryMaterials(mCategory).Select(kvp => kvp.Value);
                }
            }

            return materials;
        }

        /// <summary>
        /// Retrieves a list of materials for the specified collection of material categories.
        /// </summary>
        /// <param name="mCategories">The material categories.</param>
        /// <param name="org">The organization.</param>
        /// <param name="isInventoryOnly">True for only inventory materials.</param>
        /// <returns>An enumeration of MaterialHandles.</returns>
        public IList<MaterialHandle> GetMaterials(IEnumerable<MaterialCategoryHandle> mCategories, IOrganization org, bool isInventoryOnly)
        {
            EntityCollection<MaterialHandle> materials = new EntityCollection<MaterialHandle>();

            if (mCategories != null)
            {
                foreach (var matCat in mCategories)
                {
                    // A null category inside the sequence gives a null result from the overload.
                    // Whether AddRange accepts null decides if that throws.
                    materials.AddRange(GetMaterials(matCat, org, isInventoryOnly));
                }
            }

            return materials;
        }

        /// <summary>
        /// Gets the material color.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="org">The organization.</param>
        /// <returns></returns>
        public string GetMaterialColor(MaterialHandle material, IOrganization org)
        {
            // The material must be non-null. The colour comes from the organization's selected
            // colour list, indexed by material Id.
            return MaterialApi.Instance.GetCostingConfigurationBlock(org).ColorListCollection.Selected[material.Id];
        }

        /// <summary>
        /// Gets the material symbol.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="org">The organization.</param>
        /// <param name="primary">If true, the primary symbols are choosen, otherwise the secondary symbols are returned.</param>
        /// <returns></returns>
        public MaterialSymbolHandle GetMaterialSymbol(MaterialHandle material, IOrganization org, bool primary)
        {
            var blockHandle = MaterialApi.Instance.GetCostingConfigurationBlock(org);

            // The primary flag only chooses which symbol list to search. The material Id is the
            // lookup key in both cases.
            return (primary
                ? blockHandle.PrimaryMaterialSymbolList.MaterialSymbolCollection
                : blockHandle.SecondaryMaterialSymbolList.MaterialSymbolCollection)
                .Find(material.Id);
        }

        /// <summary>
        /// Retrieves a symbol by its Id.
        /// </summary>
        /// <param name="symbolId">
        /// A symbol Id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="SymbolHandle"/> matching the specified Id or null.
        /// </returns>
        public SymbolHandle GetSymbol(Guid symbolId)
        {
            // An empty Guid short-circuits to null without searching the symbol collection.
            return (symbolId == Guid.Empty) ? null : _dataHandle.SymbolCollection.Find(symbolId);
        }

        /// <summary>
        /// Retrieves the LormeNix supporting member fasteners for the specified connector piece.
        /// </summary>
        /// <param name="connectorPiece">
        /// A connector piece.
        /// </param>
        /// <returns>
        /// A dictionary containing the supporting LormeNix fasteners.  The number of each occurrence.
        /// </returns>
        public Dictionary<IFastener, int> GetSupportingMemberFasteners(IConnectorPiece connectorPiece)
        {
            return MaterialConnectorLogic.GetSupportingMemberFasteners(connectorPiece);
        }

        /// <summary>
        /// Retrieves the LormeNix supported member fasteners for the specified connector piece.
        /// </summary>
        /// <param name="connectorPiece">
        /// A connector piece.
        /// </param>
        /// <returns>
        /// A dictionary containing the supported LormeNix fasteners and the number of each occurrence.
        /// </returns>
        public Dictionary<IFastener, int> GetSupportedMemberFasteners(IConnectorPiece connectorPiece)
        {
            return MaterialConnectorLogic.GetSupportedMemberFasteners(connectorPiece);
        }

        /// <summary>
        /// Retrieves a list of materials for the specified material category.
        /// </summary>
        /// <param name="matCat">The material category.</param>
        /// <param name="org">The organization.</param>
        /// <param name="isInventoryOnly">True if only inventory materials to be returned.</param>
        /// <returns>An enumeration of MaterialModels.</returns>
        public IEnumerable<MaterialModel> GetMaterials(MaterialCategoryModel matCat, IOrganization org, bool isInventoryOnly)
        {
            IEnumerable<MaterialModel> materials = null;

            // Requires a non-null, valid category with a non-empty Id. Otherwise the result is
            // null, not an empty sequence.
            if (matCat?.IsValid == true && matCat.Id != Guid.Empty)
            {
                if (isInventoryOnly == false)
                {
                    materials = matCat.Materials;
                }
                else
                {
                    var blockHandle = MaterialApi.Instance.GetCostingConfigurationBlock(org);
                    // Inventory flags for the category are indexed by category Id, then by
                    // material Id, giving a bool per material.
                    var inventory = blockHandle.InventoryCollection[matCat.Id];
                    // Deferred filter: the inventory flags are read when the caller enumerates,
                    // not at this point.
                    materials = matCat.Materials.Where(m => inventory[m.Id]); // Keep only those in inventory.
                }
            }

            return materials;
        }

        /// <summary>
        /// Retrieves a list of MaterialCategoryPropertyModels for the specified material category.
        /// </summary>
        /// <param name="matCatId">The material category id.</param>
        /// <returns></returns>
        public IEnumerable<MaterialCategoryPropertyModel> GetMaterialCategoryProperties(Guid matCatId)
        {
            return DataModel.Instance.MaterialCategoryPropertyCache.GetByMaterialCategory(matCatId);
        }

        /// <summary>
        /// Retrieves a material by its Id.
        /// </summary>
        /// <param name="materialId">
        /// A material Id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MaterialHandle"/> matching the specified Id or null.
        /// </returns>
        [Obsolete("Use FindMaterial(MaterialKey materialKey) instead.", false)]
        public MaterialHandle FindMaterial(Guid materialId)
        {
            MaterialHandle mat = null;

            // An empty Guid is treated as "no material" and returns null without a lookup.
            if (materialId != Guid.Empty)
            {
                MaterialKey key = _dataHandle.FindMaterialKey(materialId);

                // The key is checked for validity first. A material Id found in no category
                // therefore returns null before FindMaterial(key) is called.
                if (key.IsValid)
                {
                    mat = FindMaterial(key);
                }
            }

            return mat;
        }

        /// <summary>
        /// Retrieves a matching material by its manufacturer's alternate identifier and internally the 'super admin' system identifier.
        /// </summary>
        /// <param name="alternateId">
        /// The alternate id.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MaterialHandle"/> matching the specified alternate identifier or null.
        /// </returns>
        public MaterialHandle FindMaterialUsingAlternateID(string alternateId)
        {
            MaterialHandle mat = null;
            // The alternate id is always looked up under the system identifier, never under a
            // manufacturer's.
            ExternalMaterialMapping lookup = _dataHandle.ExternalMaterialLookup.ByMappingId(alternateId, _systemID);

            if (lookup != null)
            {
                MaterialKey key = _dataHandle.FindMaterialKey(lookup.MaterialId);

                if (key.IsValid)
                {
                    mat = FindMaterial(key);
                }
            }

            return mat;
        }

        /// <summary>
        /// Retrieves an alternateId of a specified type.
        /// </summary>
        /// <param name="material">
        /// The material for which the requested alternate id is requested.
        /// </param>
        /// <param name="systemDefined">
        /// If true the request is for the 'super admin' system id
        ///  Otherwise the request is for a custom material manufacturer id.
        /// </param>
        /// <returns>
        /// A string containing the alternate id requested or null.
        /// </returns>
        /// <remarks>
        /// If a manufacturer is implied by this request - which is a limitation
        /// in the existing support - the material must be of the type IProprietaryMaterial.
        /// </remarks>
        public string GetAlternateID(MaterialHandle material, bool systemDefined)
        {
            Guid id;

            // The system-defined request takes precedence. It works for any material, proprietary
            // or not.
            if (systemDefined)
            {
                id = _systemID;
            }
            else if (material is IProprietaryMaterial proprietary)
            {
                id = proprietary.ManufacturerId;
            }
            else
            {
                // A non-system request for a non-proprietary material has no manufacturer to key
                // on, so null is returned without a lookup.
                return null;
            }

            // The mapping is keyed on the material Id plus the chosen source Id. The same material
            // can carry a different alternate id per source.
            ExternalMaterialMapping mapping = _dataHandle.ExternalMaterialLookup.ByMaterialId(material.Id, id);
            return mapping?.ExternalMappingId;
        }

        /// <summary>
        /// Retrives a matching manufacturers features permitted by the installed license installed.
        /// </summary>
        /// <param name="manufacturerId">The manufacturers identifier</param>
        /// <returns>The permitted features for the specified manufacturer.</returns>
        public LicensedFeatures GetManufacturerFeatures(Guid manufacturerId)
        {
            return GetManufacturerFeatures(manufacturerId, null);
        }

        /// <summary>
        /// Retrives a matching manufacturers features permitted by the installed license installed.
        /// </summary>
        /// <param name="manufacturerId">The manufacturers identifier</param>
        /// <param name="licService">Alternative license service for testing purposes only.</param>
        /// <returns>The permitted features for the specified manufacturer.</returns>
        internal LicensedFeatures GetManufacturerFeatures(Guid manufacturerId, ILicenseService licService)
        {
            // A null service is passed by the public overload. LicenseHelper then chooses which
            // license service to use.
            LicenseHelper helper = new LicenseHelper(licService);
            return helper.GetManufacturerFeatures(manufacturerId);
        }

        /// <summary>
        /// Retrieves a Materials Id by the associated manufacturers identifier and manufacturers material identifier.
        /// </summary>
        /// <param name="manufacturerId">The manufacturers identifier</param>
        /// <param name="manufacturerMaterialId">The manufacturers material identifier.</param>
        /// <returns>A Materials Id previously associated to the manufacturers identifer and manufacturers material identifier otherwise null.</returns>
        public Guid? GetMaterialGuidIdByManufacturerMaterialId(Guid manufacturerId, string manufacturerMaterialId)
        {
            var lookup = _dataHandle.ExternalMaterialLookup.ByMappingId(manufacturerMaterialId, manufacturerId);

            // Null means no mapping exists for this manufacturer/material-id pair.
            return lookup?.MaterialId;
        }

        /// <summary>
        /// Retrieves a Material Int Id by the associated manufacturers identifier and manufacturers material identifier.
        /// </summary>
        /// <param name="manufacturerId">The manufacturers identifier</param>
        /// <param name="manufacturerMaterialId">The manufacturers material identifier.</param>
        /// <returns>A Material Int Id previously associated to the manufacturers identifer and manufacturers material identifier otherwise 0.</returns>
        public int GetMaterialIntIdByManufacturerMaterialId(Guid manufacturerId, string manufacturerMaterialId)
        {
            int id = 0;

            var lookup = _dataHandle.ExternalMaterialLookup.ByMappingId(manufacturerMaterialId, manufacturerId);

            if (lookup != null)
            {
                // Zero is the "not found" value, so a mapping whose database id is zero looks the
                // same as no mapping.
                id = lookup.MaterialDbId;
            }

            return id;
        }

        /// <summary>
        /// Gets a collection of external connector mappings for the Miteks connector with the specified identifier.
        /// </summary>
        /// <param name="materialKey">A pair containg both the category id and id of the LormeNix connector.</param>
        /// <param name="region">The type of region for which the connector is designed.</param>
        /// <returns>Connector Mappings that are associated with a manufacturer's connector.</returns>
        public IEnumerable<IConnectorMapping> GetConnectorMappings(MaterialKey materialKey, RegionalLormeNixMapType region)
        {
            // The same material key can map differently per region. The region is part of the
            // lookup.
            return _dataHandle.ConnectorLookup.ByMaterialKey(materialKey, region);
        }

    }
}
