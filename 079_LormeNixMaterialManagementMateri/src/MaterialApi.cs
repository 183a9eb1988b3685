using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows;

using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessManagers;
using LormeNix.MaterialManagement.BusinessManagers.MaterialDefaults;
using LormeNix.MaterialManagement.V5Adapter;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing;
using LormeNix.MaterialManagement.BusinessModel.Legacy;
using LormeNix.MaterialManagement.BusinessManagers.RoundingWastage;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Entity;

using LormeNix.Materials.Common;
using LormeNix.Materials.API;
using LormeNix.Materials.Model;
using LormeNix.Materials.Substitution.Data.Model;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.SyncService;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.MaterialManagement.API.MaterialSelection;
using LormeNix.Foundation.Utilities.Logging;
using LormeNix.Materials.Substitution.Resources;
using LormeNix.Foundation.PluginsAPI;
using Material = LormeNix.MaterialManagement.BusinessEntities.Material;
using MaterialCategory = LormeNix.MaterialManagement.BusinessEntities.MaterialCategory;
using UserDefinedMaterial = LormeNix.MaterialManagement.BusinessEntities.UserDefinedMaterial;
using ApplicationCategory = LormeNix.MaterialManagement.BusinessEntities.ApplicationCategory;
using SubstitutionSchemeCategory = LormeNix.MaterialManagement.BusinessEntities.SubstitutionSchemeCategory;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    public class MaterialApi : IV2CompatilbityAPI, IMiscAPI
    {
        #region Constructors

        /// <summary>
        /// The infrastructure and the underlying material API must be initialized before the
        /// timestamp is touched. Inventory is preloaded here when PreLoadInventoriedMaterials is
        /// already set, else when it is set later.
        /// </summary>
        private MaterialApi()
        {
            Infrastructure.InfrastructureAPI.SystemInitializer.Initialize<Initializer>();

            Materials.API.MaterialApi.Initialize();
            DataModel.Instance.UpdateModelMaterialsTimestamp();

            if (_preLoadInventoriedMaterials)
                MaterialCategoryManagerBC.LoadInventoriedMaterials();
        }

        #endregion

        #region Global Entities

        /// <summary>
        /// Read once when the type is initialized. IsNullMaterial compares against
        /// MaterialCategory.NullMaterial directly rather than through this field.
        /// </summary>
        private static readonly IMemberMaterial _nullMaterial = MaterialCategory.NullMaterial;

        public static IMemberMaterial NullMaterial
        {
            get { return _nullMaterial; }
        }

        #endregion

        #region Global Data

        static bool _preLoadInventoriedMaterials = false;

        /// <summary>
        /// Maps consider list ids to V2 inventory ids. It stays null until the first
        /// GetV2InventoryId call loads every mapping from ConsiderListAD, and that method then
        /// trims and extends it. Invalidate leaves it untouched.
        /// </summary>
        private Dictionary<Guid, string> _V2InventoryIdMappings;

        /// <summary>
        /// Get or set a value indicating whether or not to pre load inventoried materials
        /// Defaults to false to not improve performance
        /// Set after the MaterialApi instance is created, it preloads them then
        /// </summary>
        public static bool PreLoadInventoriedMaterials
        {
            get { return _preLoadInventoriedMaterials; }
            set
            {
                _preLoadInventoriedMaterials = value;
                // Loading happens only when the flag is switched to true after the singleton
                // exists. Setting false does not unload anything.
                if (value && _instance != null)
                    MaterialCategoryManagerBC.LoadInventoriedMaterials();
            }
        }

        public static bool PreloadEngineeringMappings
        {
            // Nothing is stored here: the flag lives on DefinitionsAPI and is read and written
            // there.
            get { return DefinitionsAPI._preloadEngineeringMappings; }
            set { DefinitionsAPI._preloadEngineeringMappings = value; }
        }
        #endregion

        #region Public Properties

        public static MaterialApi Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Static field initializers run in textual order, so _nullMaterial and
        /// _preLoadInventoriedMaterials are already assigned when this constructor call runs.
        /// </summary>
        static private MaterialApi _instance = new MaterialApi();

        private static LormeNix.Materials.ModelAccess.DataHandle _data
        {
            // Read anew on every access from the newer API's singleton, so it follows whatever
            // handle that singleton currently holds.
            get { return LormeNix.Materials.API.MaterialApi.Instance.DataHandle; }
        }

        /// <summary>
        /// The newer materials API's data handle, which the material lists read (part 159).
        /// </summary>
        internal LormeNix.Materials.ModelAccess.DataHandle DataHandle
        {
            get { return _data; }
        }


        public static DefinitionsAPI Definitions
        {
            get
            {
                return DefinitionsAPI.Instance;
            }
        }

        public static MaterialListsAPI MaterialLists
        {
            get
            {
                return MaterialListsAPI.Instance;
            }
        }

        public static CostsAPI Costs
        {
            get
            {
                return CostsAPI.Instance;
            }
        }

        public static SubstitutionsAPI Substitutions
        {
            get
            {
                return SubstitutionsAPI.Instance;
            }
        }

        /// <summary>
        /// Rounding Wastage API where the MaterialApiExtensions stub functions are located - to provide the LiveSettings for the plugin rounding
        /// </summary>
        public static RoundingWastageAPI RoundingWastage
        {
            get
            {
                return RoundingWastageAPI.Instance;
            }
        }

        /// <summary>
        /// this API is here to provide helpers for the serialization of any Tool object
        /// </summary>
        public static SerializationHelpersAPI SerializationHelpers
        {
            get
            {
                return SerializationHelpersAPI.Instance;
            }
        }

        public static PartCodeAPI PartCode
        {
            get
            {
                return PartCodeAPI.Instance;
            }
        }

        /// <summary>
        /// Methods containing special circumstances, such as certain v4 compaibility requirements. should always be used with specific design, as the end client should generally
        /// not have visibility into these methods, nor should they need a direct grip in using them.  But they provide hooks to helper methods we have used for the plugins.
        /// </summary>
        public static IV2CompatilbityAPI V2CompatibilityGroup
        {
            get
            {
                // This group and MiscellaneousGroup both return the same singleton, typed through
                // different interfaces.
                return MaterialApi.Instance;
            }
        }

        /// <summary>
        /// Methods that should be categorized but are not yet - typically a moving target.
        /// A core API should never have a 'MiscellaneousGroup'.  This API should be periodically scrubbed in order 
        /// to move methods which should not be here into specific API categories as needed
        /// </summary>
        public static IMiscAPI MiscellaneousGroup
        {
            get
            {
                return MaterialApi.Instance;
            }
        }

        public IOrganization  RootOrganization
        {
            get
            {
                // Looked up through the organization manager on every access.
                // GetConfigurationBlock, GetCostingConfigurationBlock and OpenForEdit fall back to
                // it when they are given a null organization.
                OrganizationManagerBC orgMgr = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>();
                return orgMgr.GetRootOrganization();
            }
        }

        #endregion

        #region Internal Helpers

        internal bool IsAvailableInApplication(IMaterial material, ApplicationCategory application)
        {
            return ApplicationCategoryManagerBC.IsAvailableInApplication(material, application);
        }

        internal ConsiderList GetConsiderList(Guid id)
        {
            return ConsiderListManagerBC.Get(id);
        }

        internal ConsiderMaterial CreateConsiderMaterial(IConsiderList materialList, IMaterial material, int order)
        {
            return ConsiderListManagerBC.CreateEntityByParent(materialList, material, order);
        }

        internal void RemoveConsiderMaterial(IConsiderList materialList, IMaterial material)
        {
            // The collection is reached through the concrete ConsiderList type, so the list passed
            // in must be one.
            ConsiderList list = materialList as ConsiderList;
            // Matches on material id and removes the first matching entry through the index
            // overload, which also renumbers the entries that follow.
            RemoveConsiderMaterial(materialList, list.ConsiderMaterialsCollection.FirstOrDefault(cm => cm.MaterialsID.Equals(material.Id)));
        }

        internal void RemoveConsiderMaterial(IConsiderList materialList, ConsiderMaterial cm)
        {
            ConsiderList list = materialList as ConsiderList;
            RemoveConsiderMaterial(materialList, list.ConsiderMaterialsCollection.IndexOf(cm));
        }

        internal void RemoveConsiderMaterial(IConsiderList materialList, int idx)
        {
            ConsiderList list = materialList as ConsiderList;
            // Out-of-range indexes, including -1 from a failed IndexOf, are ignored.
            if (idx >= 0 && idx < list.ConsiderMaterialsCollection.Count)
            {
                list.ConsiderMaterialsCollection.RemoveAt(idx);
                // After the removal every later entry is renumbered so ItemOrder stays equal to
                // its position, and GetInsertPositinoInTargetMaterialList relies on that when it
                // indexes by ItemOrder. Example: orders 0, 1, 2, 3 with index 1 removed leave the
                // old 2 and 3 as 1 and 2.
                for (int i = idx; i < list.ConsiderMaterialsCollection.Count; i++)
                {
                    list.ConsiderMaterialsCollection[i].ItemOrder = i;
                }
            }
        }

        internal static void InitializeConsiderListIsAutoManaged(ConsiderList considerList)
        {
            // True only when the list is an assembly consider list and the global setting allows
            // auto-management. Any other list gets false, which overwrites a value set earlier.
            considerList.IsAutoManaged = considerList.IsAssemblyConsiderList && MaterialsGeneralSettings.Instance.IsAssemblyConsiderListAutoManaged;
        }

        internal bool AddEngineeringMaterialsId(IMaterial material, string legacyId)
        {
            // Throws ArgumentNullException for a null material or a null or empty id. Returns
            // false when the material's runtime type has no engineering type or when the
            // data-access insert reports that nothing was added.
            if (material == null || string.IsNullOrEmpty(legacyId))
                throw new ArgumentNullException();

            MATERIAL_TYPE matType = GetEngineeringMaterialType(material.GetType());
            if (matType != MATERIAL_TYPE.NONE)
            {
                // Normalizing first lets ids that differ only in member order or legacy type alias
                // hit the same mapping. An existing mapping to this same material id counts as
                // success without a write.
                legacyId = NormalizeLegacyId(matType, legacyId);
                Guid? mappedId = Definitions.GetEngineeringMaterialsIdMapping(matType, legacyId);
                if (mappedId == material.Id)
                    return true;

                // The data-access row is written first, and the Definitions mapping is saved only
                // when that insert succeeds, so the two stay in step.
                bool added = MaterialCategoryAD.AddMappedEngineeringMaterialsId(material.Id, legacyId, matType);
                if (added)
                {
                    Definitions.SaveEngineeringMaterialsIdMapping(matType, legacyId, material.Id);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The CostPerConverter overloads fill in isPrice as false and roundedLength as -1 where
        /// these are omitted. They return the manager's success flag and put the converted value in
        /// newCost.
        /// </summary>
        internal bool CostPerConverter(out float newCost, MaterialCost cost, CostingUnitBaseType newCostPer, bool isPrice, float roundedLength)
        {
            return MaterialCostManagerBC.CostPerConverter(out newCost, cost, newCostPer, isPrice, roundedLength);
        }

        internal bool CostPerConverter(out float newCost, MaterialCost cost, CostingUnitBaseType newCostPer, float roundedLength)
        {
            return MaterialCostManagerBC.CostPerConverter(out newCost, cost, newCostPer, false, roundedLength);
        }

        internal bool CostPerConverter(out float newCost, MaterialCost cost, CostingUnitBaseType newCostPer, bool isPrice)
        {
            return MaterialCostManagerBC.CostPerConverter(out newCost, cost, newCostPer, isPrice, -1f);
        }

        internal bool CostPerConverter(out float newCost, MaterialCost cost, CostingUnitBaseType newCostPer)
        {
            // This overload calls the manager's own four-argument overload instead of passing a
            // length.
            return MaterialCostManagerBC.CostPerConverter(out newCost, cost, newCostPer, false);
        }

        internal MaterialCategory GetMaterialCategory(Type preDefinedMaterialType)
        {
            // The predefined entity type is first mapped to a category id by the helper, and the
            // category is then loaded by that id.
            Guid materialCategoryId = MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(preDefinedMaterialType);
            return MaterialCategoryManagerBC.Get(materialCategoryId);
        }

        internal IReadOnlyList<IMaterial> GetMaterials(Guid materialCategoriesID)
        {
            // Goes through Definitions, so both the category and its materials come from that
            // API's view.
            IMaterialCategory category = Definitions.GetMaterialCategory(materialCategoriesID);
            return Definitions.GetMaterials(category);
        }

        internal void RealiseMaterialProperties(UserDefinedMaterial material, IEnumerable<MaterialProperty> existingMaterialProperties = null)
        {
            // Fills in the MaterialProperty of each property value that lacks one, first from the
            // supplied properties matched by PropertyId, then from the manager. Values that
            // already hold a property are left alone, and a null material is a no-op. Every value
            // must be a concrete MaterialPropertyValue for the cast to succeed.
            if (material == null)
                return;

            foreach (IMaterialPropertyValue propertyValue in material.MaterialPropertyValues)
            {
                MaterialPropertyValue mpv = (MaterialPropertyValue)propertyValue;
                if (mpv.MaterialProperty == null)
                {
                    if (existingMaterialProperties != null)
                    {
                        mpv.MaterialProperty = existingMaterialProperties.FirstOrDefault(item => item.Id == mpv.PropertyId);
                    }
                    if (mpv.MaterialProperty == null)
                    {
                        mpv.MaterialProperty = MaterialPropertyManagerBC.Get(mpv.PropertyId);
                    }
                }
            }
        }

        internal UserDefinedMaterial CreateNewUserDefinedMaterial(string name, MaterialCategory materialCategory, MaterialClassType materialClassType)
        {
            UserDefinedMaterial material = null;
            // Predefined categories contribute no property ids, so their new materials start
            // without category-defined property values. User categories pass their property ids
            // through.
            IEnumerable<Guid> propertyIds = !materialCategory.IsPredefined
                ? materialCategory.MaterialCategoryProperties.Select(mcp => mcp.MaterialPropertiesID)
                : new Guid[0];
            Guid id = Guid.NewGuid();

            // Several class types share one entity type. For example, Lumber and UserDefinedLumber
            // both build a UserDefinedLumber, and StripBracing builds a UserDefinedStrip. Any type
            // not listed falls back to a plain UserDefinedMaterial.
            switch (materialClassType)
            {
                case MaterialClassType.UserDefinedIShape:
                    material = new UserDefinedIShape(id, name, materialCategory.Id, propertyIds);
                    break;
                case MaterialClassType.IShapeEWP:
                case MaterialClassType.UserDefinedIShapeEWP:
                    material = new UserDefinedIShapeEWP(id, name, materialCategory.Id, propertyIds);
                    break;
                case MaterialClassType.UserDefinedRectangular:
                    material = new UserDefinedRectangular(id, name, materialCategory.Id, propertyIds);
                    break;
                case MaterialClassType.Lumber:
                case MaterialClassType.UserDefinedLumber:
                    material = new UserDefinedLumber(id, name, materialCategory.Id, propertyIds);
                    break;
                case MaterialClassType.RectangularShapeEWP:
                case MaterialClassType.UserDefinedRectangularEWP:
                    material = new UserDefinedRectangularEWP(id, name, materialCategory.Id, propertyIds);
                    break;
                case MaterialClassType.SheetModeling:
                case MaterialClassType.UserDefinedSheet:
                    material = new UserDefinedSheet(id, name, materialCategory.Id, propertyIds);
                    break;
                case MaterialClassType.UserDefinedStrip:
                case MaterialClassType.StripBracing:
                    material = new UserDefinedStrip(id, name, materialCategory.Id, propertyIds);
                    break;
                case MaterialClassType.UserDefinedComposite:
                    // The composite constructor takes no property ids, so composites get none even
                    // in a user category.
                    material = new UserDefinedComposite(id, name, materialCategory.Id);
                    break;
                default:
                    material = new UserDefinedMaterial(id, name, materialCategory.Id, propertyIds);
                    break;
            }

            // Links property values to the category's properties where the ids match, and falls
            // back to the manager for the rest.
            RealiseMaterialProperties(material, materialCategory.MaterialCategoryProperties.Select(item => item.MaterialProperty));
            return material;
        }

        internal List<InventoryMaterial> GetInventoryMaterials(IOrganization org)
        {
            // Inventory is read from the organization's nearest costing block; a null organization
            // means the root.
            IConfigurationBlock block = Instance.GetCostingConfigurationBlock(org);
            BlockModel blockModel = DataModel.Instance.BlockCache[block.Id];
            List<InventoryMaterial> inventoryMaterials = new List<InventoryMaterial>();

            foreach (MaterialCategory category in Definitions.GetMaterialCategories())
            {
                Guid categoryId = category.Id;
                // Each category has its own inventory handle in the block, indexed by material id
                // to a flag. Every flagged material is wrapped together with the block.
                MaterialCategoryInventoryHandle inventory = blockModel.Handle.InventoryCollection[categoryId];
                foreach (IMaterial material in category.Materials)
                {
                    if (inventory[material.Id])
                    {
                        inventoryMaterials.Add(new InventoryMaterial(material, block));
                    }
                }
            }
            return inventoryMaterials;
        }

        internal IList<IMaterialCost> GetMaterialCosts(CostEffectiveDate costEffectiveDate, bool checkingForCost, bool checkingForStock)
        {
            EntityCollection<IMaterialCost> costs = new EntityCollection<IMaterialCost>();
            // A null date returns an empty collection rather than null. The two flags narrow the
            // result independently: checkingForCost keeps costs used for costing, checkingForStock
            // keeps stocked ones, both together keep costs that are both, and neither keeps every
            // cost in the map.
            if (costEffectiveDate == null)
                return costs;

            MaterialCostMap costMap = MaterialCostManagerBC.GetMaterialCostsMap(costEffectiveDate);
            if (costMap != null)
            {
                IEnumerable<IMaterialCost> mapCosts = costMap.Costs;
                if (checkingForCost || checkingForStock)
                {
                    mapCosts = mapCosts.Where(mc => (!checkingForCost || mc.IsUsedForCosting) && (!checkingForStock || mc.IsStocked));
                }
                costs.AddRange(mapCosts);
            }
            return costs;
        }

        internal MaterialCost GetSortingCost(MaterialCostCategory costCategory, IMaterial material)
        {
            IMaterialCost sortingCost = null;
            // Fetches the category's costs for the material with no date. Only the first cost's
            // type decides which branch follows.
            IEnumerable<IMaterialCost> costs = Costs.GetMaterialCosts(costCategory, material, (DateTime?)null, true, false, true, false);
            IMaterialCost firstCost = costs.FirstOrDefault();
            // For stock-length costs, the random-length cost is chosen when it is both stocked and
            // used for costing. Otherwise the first over-length cost is taken without checking
            // those flags, or null when there is none. Other costing methods use the first cost as
            // it is.
            if (firstCost is StockLengthMaterialCost)
            {
                IEnumerable<IStockLengthMaterialCost> stockCosts = costs.OfType<IStockLengthMaterialCost>();
                sortingCost = stockCosts.FirstOrDefault(mc => mc.IsRandomLength);
                if (sortingCost == null || !sortingCost.IsStocked || !sortingCost.IsUsedForCosting)
                {
                    sortingCost = stockCosts.FirstOrDefault(mc => mc.IsOverLength);
                }
            }
            else
            {
                sortingCost = firstCost;
            }
            // The as cast yields null for a cost that is not a MaterialCost.
            return sortingCost as MaterialCost;
        }

        public MaterialCostCategory GetMaterialCostCategory(Guid materialCostCategoriesId)
        {
            return MaterialCostCategoryManagerBC.Get(materialCostCategoriesId);
        }

        public MaterialCostCategory GetShallowMaterialCostCategoryByMaterialCostCategoryId(Guid materialCostCategoriesId)
        {
            return MaterialCostCategoryManagerBC.GetShallowMaterialCostCategoryByMaterialCostCategoryId(materialCostCategoriesId);
        }

        internal DateTime? GetCurrentEffectiveDate(MaterialCostCategory costCategory)
        {
            // Null when the category has no current effective date.
            CostEffectiveDate effectiveDate = GetCurrentCostEffectiveDate(costCategory);
            if (effectiveDate != null)
                return effectiveDate.EffectiveDate;
            return null;
        }

        internal CostEffectiveDate GetCurrentCostEffectiveDate(MaterialCostCategory costCategory)
        {
            // A null category means the default cost category, fetched with a null organization
            // argument.
            if (costCategory == null)
                costCategory = (MaterialCostCategory)Costs.GetDefaultMaterialCostCategory(null);

            return CostEffectiveDateManagerBC.GetCurrentCostEffectiveDate(costCategory);
        }

        internal CostEffectiveDate GetNearestCostEffectiveDate(MaterialCostCategory costCategory, CostEffectiveDate costDate)
        {
            // A null date falls back to the current effective date; otherwise the nearest date to
            // the given one is looked up.
            if (costDate != null)
                return GetNearestCostEffectiveDate(costCategory, costDate.EffectiveDate);

            return GetCurrentCostEffectiveDate(costCategory);
        }

        internal CostEffectiveDate GetNearestCostEffectiveDate(MaterialCostCategory costCategory, DateTime costDate)
        {
            if (costCategory == null)
                costCategory = (MaterialCostCategory)Costs.GetDefaultMaterialCostCategory(null);

            return CostEffectiveDateManagerBC.GetNearestCostEffectiveDate(costCategory, costDate);
        }

        internal double GetPieceCost(IList<MaterialCost> costs, bool isReturnPrice)
        {
            // Returns -1 when the list is empty or has no qualifying cost. For stock-length lists
            // the fixed-length cost, neither random nor over length, is converted to a per-piece
            // value; otherwise the first cost is converted. Only the first cost's method is
            // checked before the entries are cast.
            MaterialCost pieceCost = null;
            float cost = -1f;
            if (costs.Count > 0)
            {
                if (costs[0].CostingMethod == CostingMethods.StockLength)
                {
                    pieceCost = costs.Cast<StockLengthMaterialCost>().FirstOrDefault(c => c != null && !c.IsRandomLength && !c.IsOverLength);
                }
                else
                {
                    pieceCost = costs[0];
                }
            }

            if (pieceCost != null)
            {
                // The converter's success flag is ignored, and whatever it writes to cost is
                // returned.
                MaterialCostManagerBC.CostPerConverter(out cost, pieceCost, CostingUnitBaseType.Piece, isReturnPrice);
            }
            return cost;
        }

        internal double GetPieceCost(MaterialCost cost, bool isReturnPrice, float roundedLength)
        {
            float pieceCost = -1f;
            // Returns whatever the converter writes. The overload below passes a rounded length of
            // -1.
            MaterialCostManagerBC.CostPerConverter(out pieceCost, cost, CostingUnitBaseType.Piece, isReturnPrice, roundedLength);
            return pieceCost;
        }

        internal double GetPieceCost(MaterialCost cost, bool isReturnPrice)
        {
            return GetPieceCost(cost, isReturnPrice, -1f);
        }

        internal double GetBasedUnitCost(MaterialCost cost, ref CostingUnitBaseType basedUnit, bool isReturnPrice, float roundedLength)
        {
            float unitCost = 0f;
            // Tries to convert to the requested unit. When conversion fails, the raw Price or Cost
            // is returned and basedUnit is rewritten to the cost's own unit so the caller knows
            // what the number is in. A null cost returns 0 and leaves basedUnit unchanged.
            // Example: asking for Piece from a cost whose conversion fails returns the stored
            // value and switches basedUnit to that cost's unit.
            if (cost != null && !MaterialCostManagerBC.CostPerConverter(out unitCost, cost, basedUnit, isReturnPrice, roundedLength))
            {
                unitCost = isReturnPrice ? cost.Price : cost.Cost;
                basedUnit = cost.BasedUnitsType.ToUnitBaseType();
            }
            return unitCost;
        }

        internal double GetBasedUnitCost(IList<MaterialCost> costs, ref CostingUnitBaseType basedUnit, bool isReturnPrice)
        {
            MaterialCost basedCost = null;
            float unitCost = 0f;
            // An empty list returns 0. For stock-length lists the first over-length or
            // random-length cost is preferred and forces basedUnit to Length; if there is none,
            // the first cost is used with the caller's unit. The converter's success flag is not
            // checked here.
            if (costs.Count > 0)
            {
                if (costs[0].CostingMethod == CostingMethods.StockLength)
                {
                    basedCost = costs.Cast<StockLengthMaterialCost>().FirstOrDefault(c => c != null && (c.IsOverLength || c.IsRandomLength));
                    if (basedCost == null)
                    {
                        basedCost = costs[0];
                    }
                    else
                    {
                        basedUnit = CostingUnitBaseType.Length;
                    }
                }
                else
                {
                    basedCost = costs[0];
                }
            }

            if (basedCost != null)
            {
                MaterialCostManagerBC.CostPerConverter(out unitCost, basedCost, basedUnit, isReturnPrice);
            }
            return unitCost;
        }

        internal CostEffectiveDate GetCostEffectiveDate(Guid costEffectiveDateId)
        {
            try
            {
                // Resolves the id to a key in the newer API's data handle, then reads the entity
                // from the DataModel cache by that key. Any exception is passed to ExceptionHelper
                // and then rethrown with its original stack trace.
                EffectiveDateKey key = _data.FindEffectiveDateKey(costEffectiveDateId);
                return DataModel.Instance.CostEffectiveDateCache[key].Entity;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        internal void SetEffectiveDate(MaterialCost cost, CostEffectiveDate effectiveDate)
        {
            // A null cost is ignored; a null date is stored as given.
            if (cost != null)
            {
                cost.CostEffectiveDate = effectiveDate;
            }
        }

        internal MaterialCost MaterialCostCopy(MaterialCost cost)
        {
            return cost.Copy();
        }

        internal MaterialCostCategory MaterialCostCategoryCopy(MaterialCostCategory costCategory)
        {
            return costCategory.Copy();
        }

        internal IList<MaterialProperty> GetMaterialProperties(bool includeMaterialLevelProperties = false)
        {
            // With the flag set, every property is returned. Otherwise only properties whose id is
            // in the manager's system-level id set are kept.
            IList<MaterialProperty> properties = MaterialPropertyManagerBC.GetAllItems().ToList();
            if (includeMaterialLevelProperties)
                return new EntityCollection<MaterialProperty>(properties);

            return new EntityCollection<MaterialProperty>(properties.Where(p => MaterialPropertyManagerBC.GetSystemLevelMaterialPropertyIds().Contains(p.Id)));
        }

        [Obsolete("Method no longer supported", true)]
        public EntityCollection<MaterialProperty> GetProperties()
        {
            // Obsolete with error set turns any compiled call into a build error. A call made
            // anyway, for example through reflection, throws NotSupportedException.
            throw new NotSupportedException("Method no longer supported");
        }

        internal MaterialProperty GetMaterialProperty(Guid id)
        {
            return MaterialPropertyManagerBC.Get(id);
        }

        internal float CalculateCompositeMaterialCost(IMaterial material, MaterialCostCategory costCategory)
        {
            // A null category means the default one, and its current effective date then prices
            // the composite.
            if (costCategory == null)
                costCategory = (MaterialCostCategory)Costs.GetDefaultMaterialCostCategory(null);

            return CalculateCompositeMaterialCost(material, GetCurrentCostEffectiveDate(costCategory));
        }

        internal float CalculateCompositeMaterialCost(IMaterial material, CostEffectiveDate effectiveDate)
        {
            // Sums the member costs of a composite at one effective date. A non-composite material
            // or a null date yields 0. Members whose material cannot be resolved, that lack a
            // usable stocked cost or length, or that have no quantity add nothing.
            float totalCost = 0f;
            IComposite composite = material as IComposite;
            if (composite == null || effectiveDate == null)
                return totalCost;

            foreach (CompositeMemberItem memberItem in composite.CompositeMembers)
            {
                IMaterial memberMaterial = CompositeMaterialHelper.GetCompositeMemberItemMaterial(memberItem);
                if (memberMaterial == null)
                    continue;

                float memberCost = 0f;
                if (memberMaterial is IComposite)
                {
                    // Nested composites recurse with the same date, so their total becomes this
                    // member's per-unit cost.
                    memberCost = CalculateCompositeMaterialCost(memberMaterial, effectiveDate);
                }
                else
                {
                    IEnumerable<IMaterialCost> costs = MaterialCostManagerBC.GetMaterialCosts(memberMaterial, effectiveDate);
                    // Only costs that are both stocked and used for costing are considered.
                    IEnumerable<IMaterialCost> usedCosts = costs.Where(mc => mc.IsStocked && mc.IsUsedForCosting);
                    IMaterialCost materialCost = usedCosts.FirstOrDefault();
                    if (materialCost is StockLengthMaterialCost)
                    {
                        // The member item's own length comes first. A zero or missing length falls
                        // back to the material's length if it has one, and a member still at zero
                        // length is skipped.
                        float length = memberItem.Length.GetValueOrDefault();
                        if (length == 0f)
                        {
                            IHasLength hasLength = memberMaterial as IHasLength;
                            if (hasLength != null)
                                length = hasLength.Length;
                        }
                        if (length == 0f)
                            continue;

                        // Picks the shortest stock length that fits and falls back to the first
                        // over-length cost. Example: for length 10, stock lengths 16, 8 and 12
                        // sort to 8, 12, 16 and 12 is taken. For length 20 none fits, so the
                        // over-length cost is used.
                        materialCost = usedCosts.OrderBy(mc => (mc as StockLengthMaterialCost).StockLength)
                                                .FirstOrDefault(mc => (mc as StockLengthMaterialCost).StockLength - length >= 0f);
                        if (materialCost == null)
                        {
                            materialCost = usedCosts.FirstOrDefault(mc => (mc as StockLengthMaterialCost).IsOverLength);
                        }
                    }
                    if (materialCost == null)
                        continue;

                    // Converted to a per-piece cost, not a price; the success flag is ignored.
                    MaterialCostManagerBC.CostPerConverter(out memberCost, (MaterialCost)materialCost, CostingUnitBaseType.Piece, false);
                }

                // Multiplied by the quantity, so a member without a quantity contributes nothing
                // even when it is priced. Example: a piece cost of 3.5 with quantity 4 adds 14.
                if (memberItem.Quantity.HasValue)
                {
                    totalCost += memberCost * memberItem.Quantity.Value;
                }
            }
            return totalCost;
        }

        internal IList<BlockSubstitutionCategory> GetBlockSubstitutionCategories(IOrganization org)
        {
            EntityCollection<BlockSubstitutionCategory> categories = new EntityCollection<BlockSubstitutionCategory>();
            // The costing block must be a concrete ConfigurationBlock for this cast; the manager
            // fills the collection.
            BlockSubstitutionCategoryManagerBC.GetByParent((LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)GetCostingConfigurationBlock(org), categories);
            return categories;
        }

        internal BlockSubstitutionCategory GetBlockSubstitutionCategory(SubstitutionSchemeCategory categoryEnum, IOrganization org)
        {
            IConfigurationBlock block = GetCostingConfigurationBlock(org);
            return GetBlockSubstitutionCategory(categoryEnum, block);
        }

        internal BlockSubstitutionCategory GetBlockSubstitutionCategory(SubstitutionSchemeCategory categoryEnum, IConfigurationBlock block)
        {
            EntityCollection<BlockSubstitutionCategory> categories = new EntityCollection<BlockSubstitutionCategory>();
            BlockSubstitutionCategoryManagerBC.GetByParent((LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)block, categories);
            // Returns the first category whose scheme category equals the enum, or null when the
            // block has none.
            return categories.FirstOrDefault(obj => obj.SubstitutionCategory.SubstitutionSchemeCategory == categoryEnum);
        }

        internal Guid GenerateGuid(string input)
        {
            return MaterialManagementManagerBCHelper.Instance.GenerateGuid(input);
        }

        internal List<BrokenRule> UpdateChanges()
        {
            // Commits every pending change in the shared DataModel, not only those made by one
            // caller.
            return DataModel.Instance.Commit();
        }

        internal List<BrokenRule> UpdateChanges(Guid orgId, UpdatedMaterialsSectionFlags flag)
        {
            List<BrokenRule> brokenRules = UpdateChanges();
            // The exporter cache records the changed sections only when the commit reports no
            // broken rules.
            if (brokenRules.Count == 0)
            {
                MaterialsExporterCache.AddChangesToCache(orgId, flag);
            }
            return brokenRules;
        }

        [Obsolete("Method no longer supported", true)]
        public object GetManagerBC(string entityTypeName)
        {
            throw new NotSupportedException("Method no longer supported");
        }

        internal IConfigurationBlock GetConfigurationBlock(IOrganization org, Guid blockTypeId)
        {
            // Looks up a block by type in the organization, whereas GetCostingConfigurationBlock
            // below asks the manager for the nearest costing block. Both default a null
            // organization to the root.
            if (org == null)
                org = RootOrganization;

            return ConfigurationBlockManagerBC.GetInOrganizationByType(org, blockTypeId);
        }

        internal IConfigurationBlock GetCostingConfigurationBlock(IOrganization org)
        {
            if (org == null)
                org = RootOrganization;

            // Used throughout this class to turn an organization into the block whose inventory,
            // consider lists and cost categories are read or changed.
            IConfigurationBlock block = ConfigurationBlockManagerBC.GetNearestConfigurationBlock(org, ConfigurationBlockTypeIds.Costing);
            return block;
        }

        internal IList<IOrganization> GetFacilities(IOrganization org)
        {
            List<IOrganization> facilities = new List<IOrganization>();
            // Collects facility organizations depth-first. A facility is returned alone without
            // looking at its children, while a non-facility contributes the facilities found under
            // each child. An organization with no facilities below it yields an empty list.
            if (org.IsFacility)
            {
                facilities.Add(org);
            }
            else
            {
                foreach (IOrganization childOrg in org.ChildOrganizations)
                {
                    facilities.AddRange(GetFacilities(childOrg));
                }
            }
            return facilities;
        }

        internal static MATERIAL_TYPE GetEngineeringMaterialType(Type materialEntityType)
        {
            return ConstantTable.GetEngineeringMaterialType(materialEntityType);
        }

        internal static TEntity GetFusionAdministrationEntity<TEntity>(Guid entitiesId)
        {
            return MaterialManagementManagerBCHelper.Instance.GetFusionAdministrationEntity<TEntity>(entitiesId);
        }

        internal static Guid[] GetFusionAdministrationEntityIds<TEntity>(Type parentType, Guid parentId)
        {
            return MaterialManagementManagerBCHelper.Instance.GetFusionAdministrationEntityIds<TEntity>(parentType, parentId);
        }

        internal IOrganization GetOrganization(IConfigurationBlock block)
        {
            // A null block yields null. A block without a loaded organization has it loaded by
            // OrganizationId and stored on the block, so later calls reuse it.
            if (block == null)
                return null;

            if (block.Organization == null)
            {
                OrganizationManagerBC orgMgr = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>();
                block.Organization = orgMgr.Get(block.OrganizationId, null, false);
            }
            return block.Organization;
        }

        internal Guid GetEntityId(BaseEntity entity)
        {
            // Guid.Empty stands for no entity.
            if (entity == null)
                return Guid.Empty;

            return entity.Id;
        }

        internal static bool IsSealsCapable()
        {
            // True only when that assembly file exists in the plugin folder; the file is not
            // loaded or examined further.
            return File.Exists(Path.Combine(PluginsManager.PluginFolderPath, "LormeNix.EngineeringSealsExporter.MaterialsMirror.dll"));
        }

        #endregion

        #region Creating / Editing Material Lists

        /// <summary>
        /// To insert the created consider list into an organization's block
        /// </summary>
        public IConsiderList CreateConsiderList(string name, IApplicationCategory application, IOrganization org)
        {
            // Gets a fresh id. InsertConsiderList is what stores and commits the list built here.
            return CreateConsiderList(Guid.NewGuid(), name, application, org);
        }

        public IConsiderList CreateConsiderList(Guid id, string name, IApplicationCategory application, IOrganization org)
        {
            // The list belongs to the nearest costing block of the organization, or of the root
            // when the organization is null, and its auto-managed flag is set from the assembly
            // rule.
            IConfigurationBlock block = GetCostingConfigurationBlock(org);
            ConsiderList costingML = new ConsiderList(id, name, application, block);
            InitializeConsiderListIsAutoManaged(costingML);
            return costingML;
        }

        public IConsiderList CreateAnonymousConsiderList(Guid considerListId, string considerListName, IApplicationCategory appCat, IEnumerable<IMaterial> materials)
        {
            // Built on the root's costing block, with each material appended at an ItemOrder equal
            // to its position, so three materials get orders 0, 1 and 2. No availability check or
            // insert happens here.
            ConsiderList anonymousList = (ConsiderList)CreateConsiderList(considerListId, considerListName, appCat, null);
            foreach(IMaterial material in materials)
            {
                ConsiderMaterial anonymousCM = new ConsiderMaterial(anonymousList, material, anonymousList.ConsiderMaterials.Count);
                anonymousList.ConsiderMaterialsCollection.Add(anonymousCM);
            }
            return anonymousList;
        }

        public IConsiderList CreateAnonymousConsiderList(IConsiderList givenConsiderList)
        {
            // Copies the id, name, application category and materials. The cost category is
            // carried over only when it is a concrete MaterialCostCategory; otherwise null is
            // stored.
            ConsiderList consList = (ConsiderList)CreateAnonymousConsiderList(givenConsiderList.Id, givenConsiderList.Name, 
                                                        givenConsiderList.ApplicationCategory, givenConsiderList.Materials);
            consList.MaterialCostCategory = givenConsiderList.MaterialCostCategory as MaterialCostCategory;
            return consList;
        }

        public IMaterialCostCategory CreateMaterialCostCategory(string name, IOrganization org)
        {
            IConfigurationBlock block = GetCostingConfigurationBlock(org);
            // A missing costing block is reported as an ArgumentNullException naming block. The
            // category is created but not committed.
            if (block == null)
                throw new ArgumentNullException("block");

            MaterialCostCategory category = new MaterialCostCategory(string.Empty, block);
            category.Name = name;

            return category;
        }

        public MaterialCost CreateNewMaterialCost(CostEffectiveDate costEffectiveDate, IMaterial material)
        {
            // Stock-length materials get a stock-length cost and others a non-stock-length one,
            // both under the given effective date; the material must be a concrete Material. The
            // default unit is then set on the new cost.
            MaterialCost cost = (Costs.IsStockLengthMaterial(material)) ?
                MaterialCostManagerBC.CreateStockLengthMaterialCostByParent(costEffectiveDate, (Material)material) :
                MaterialCostManagerBC.CreateNonStockLengthMaterialCostByParent(costEffectiveDate, (Material)material);

            MaterialCostManagerBC.SetCostDefaultUnit(cost);
            return cost;
        }

        /// <summary>
        /// Delete a material cost category
        /// </summary>
        /// <param name="costCategory">The cost category that will be deleted</param>
        /// <returns></returns>
        public IList<BrokenRule> DeleteMaterialCostCategory(MaterialCostCategory costCategory)
        {
            // Deleted and committed at once; the returned list holds the commit's broken rules.
            MaterialCostCategoryManagerBC.Delete(costCategory);
            return DataModel.Instance.Commit();
        }

        /// <summary>
        /// Update a materialCost; it will be called when users save data by clicking "OK" in UI
        /// or click project "Saving to File".
        /// </summary>
        /// <param name="cost"></param>
        public void UpdateMaterialCost(IMaterialCost cost)
        {
            // No commit happens here; the change is saved by the next DataModel commit.
            MaterialCostManagerBC.Update((MaterialCost)cost);
        }

        public IList<BrokenRule> DeleteMaterialCost(MaterialCost cost)
        {
            MaterialCostManagerBC.Delete(cost);
            return DataModel.Instance.Commit();
        }

        public IList<BrokenRule> CleanConsiderMaterials(IConsiderList materialList)
        {
            ConsiderList list = materialList as ConsiderList;
            // Removes every entry without touching the store and always returns null. A list that
            // is not a ConsiderList is left as it is.
            if (list != null)
            {
                list.ConsiderMaterialsCollection.Clear();
            }
            return null;
        }

        public IList<BrokenRule> InsertConsiderList(IConsiderList materialList)
        {
            return InsertConsiderList(materialList, true);
        }

        public IList<BrokenRule> InsertConsiderList(IConsiderList materialList, bool propagate)
        {
            // Null input returns null rather than an empty list.
            if (materialList == null)
            {
                return null;
            }
            // Replaces same-named lists and propagates first. Every material of the list is then
            // marked in inventory on the costing block, and a single commit saves both.
            InsertConsiderListInternal(materialList, propagate);

            HashSet<MaterialKey> mats = new HashSet<MaterialKey>(materialList.Materials.Select(m => m.Key));

            // The organization comes from the list's own block, and the costing block is then
            // looked up again for that organization.
            IOrganization org = ((ConsiderList)materialList).ConfigurationBlock.Organization;
            IConfigurationBlock cBlk = GetCostingConfigurationBlock(org);

            BlockModel bModel = DataModel.Instance.BlockCache[(LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)cBlk];
            bModel.SetInventory(mats, true);

            return DataModel.Instance.Commit();
        }

        private void InsertConsiderListInternal(IConsiderList materialList, bool propagate)
        {
            // Inserts one list after deleting any list with the same name, compared
            // case-insensitively, in the same application category and organization, and after
            // removing materials not available in that application. With propagate set, a
            // top-level category copies the list into each sub-category, while a sub-category list
            // is merged into a same-named list of its parent category and linked to it through
            // MasterMaterialListsID.
            string mlName = materialList.Name;
            ApplicationCategory appCat = (ApplicationCategory)materialList.ApplicationCategory;
            ConsiderList consList = (ConsiderList)materialList;
            IConfigurationBlock block = consList.ConfigurationBlock;
            IOrganization org = block.Organization;

            // The old list is deleted without propagation, so same-named lists in sub-categories
            // remain until their own insert replaces them.
            IConsiderList existingML = MaterialLists.GetAllConsiderLists(appCat, org).Where(ml => ml.Name.ToLower().Equals(mlName.ToLower())).FirstOrDefault();
            if (existingML != null)
            {
                DeleteConsiderListInternal(existingML, false);
            }

            // The materials are gathered into a separate list before removal, so the consider list
            // is not changed while it is being enumerated. Each removal also renumbers ItemOrder.
            IList<IMaterial> materialsToBeDeleted = materialList.Materials.Where(m => !ApplicationCategoryManagerBC.IsAvailableInApplication(m, appCat)).ToList();
            foreach (IMaterial availableMat in materialsToBeDeleted)
            {
                RemoveConsiderMaterial(materialList, availableMat);
            }

            // Stored through the data-access class; the caller's commit persists it.
            ConsiderListAD.Insert(consList);

            if (propagate)
            {
                // Each new sub-category list is inserted with propagate false, which stops the
                // recursion after one level but still replaces a same-named list there.
                if (appCat.ParentApplicationCategory == null)
                {
                    IList<IApplicationCategory> subAppCats = MaterialLists.GetSubApplicationCategories(appCat);
                    foreach (IApplicationCategory subAppCat in subAppCats)
                    {
                        existingML = new ConsiderList(mlName, subAppCat, block);
                        InitializeConsiderListIsAutoManaged((ConsiderList)existingML);
                        DuplicateMaterialsIntoMaterialList(existingML, materialList);
                        InsertConsiderListInternal(existingML, false);
                    }
                }
                else
                {
                    // An existing same-named parent list is cloned and the clone is updated.
                    // Without one, a new list is created in the parent category on the same block.
                    appCat = appCat.ParentApplicationCategory;
                    ConsiderList parentML = (ConsiderList)MaterialLists.GetAllConsiderLists(appCat, org).Where(ml => ml.Name.ToLower().Equals(mlName.ToLower())).FirstOrDefault();
                    if (parentML == null)
                    {
                        existingML = new ConsiderList(mlName, appCat, block);
                        InitializeConsiderListIsAutoManaged((ConsiderList)existingML);
                    }
                    else
                    {
                        existingML = (IConsiderList)parentML.Clone();
                    }
                    ConsiderList consListClone = existingML as ConsiderList;
                    ConsiderList consListBeingCloned = materialList as ConsiderList;
                    if (consListClone != null & consListBeingCloned != null)
                    {
                        // The parent takes the inserted list's cost category whenever the two ids
                        // differ.
                        if (consListClone.MaterialCostCategoriesId != consListBeingCloned.MaterialCostCategoriesId)
                        {
                            consListClone.MaterialCostCategory = consListBeingCloned.MaterialCostCategory;
                        }
                    }
                    // Only materials the parent lacks are appended, so no parent entry is removed
                    // here.
                    DuplicateMaterialsIntoMaterialList(existingML, materialList);
                    ConsiderListManagerBC.Update((ConsiderList)existingML);
                    // After its own insert above, the inserted list points at the parent list
                    // through MasterMaterialListsID.
                    if (consList.MasterMaterialListsID != existingML.Id)
                    {
                        consList.MasterMaterialListsID = existingML.Id;
                    }
                }
            }
        }

        private void DuplicateMaterialsIntoMaterialList(IConsiderList targetList, IConsiderList sourceList)
        {
            // Appends each source material that is missing from the target, matched by id. The
            // order numbers count only the added materials and start at 1. Example: copying source
            // A, B, C into a target that holds B adds A at 1 and C at 2.
            int pos = 0;
            foreach (IMaterial material in sourceList.Materials)
            {
                if (!targetList.Materials.Any(m => m.Id.Equals(material.Id)))
                {
                    CreateConsiderMaterial(targetList, material, ++pos);
                }
            }
        }


        /// <summary> GetInsertPositinoInTargetMaterialList
        /// Get Insert Position In Target Material List
        /// </summary>
        internal int GetInsertPositinoInTargetMaterialList(ConsiderList targetList, ConsiderList sourceList, IMaterial insertMaterial)
        {
            // Returns -1 for any null argument; otherwise the position defaults to the end of the
            // target.
            if ((targetList == null) || (sourceList == null) || (insertMaterial == null))
            {
                return -1;
            }

            int idx = targetList.ConsiderMaterialsCollection.Count; //default to last
            ConsiderMaterial sourcePrevCM = null;
            ConsiderMaterial prevCM = null;

            ConsiderMaterial sourceCM = sourceList.ConsiderMaterialsCollection.FirstOrDefault(cm => cm.MaterialsID.Equals(insertMaterial.Id));
            // A material missing from the source, or first in it, keeps the end position.
            if (sourceCM != null && sourceCM.ItemOrder > 0)
            {
                // Walks back through the source entries before the material, using ItemOrder as an
                // index, until it finds one that is also in the target; the insert goes right
                // after that target entry. Example: with source A, B, C and target A, D, inserting
                // C skips B, finds A at target order 0 and returns 1.
                for (int i = sourceCM.ItemOrder - 1; i >= 0; i--)
                {
                    sourcePrevCM = sourceList.ConsiderMaterialsCollection.ElementAt(i);
                    if (sourcePrevCM != null)
                    {
                        prevCM = targetList.ConsiderMaterialsCollection.FirstOrDefault(cm => cm.MaterialsID.Equals(sourcePrevCM.MaterialsID));
                    }
                    if (prevCM != null)
                    {
                        break;
                    }
                }
            }

            if (prevCM != null)
            {
                idx = prevCM.ItemOrder + 1;
            }
            return idx;
        }

        public IList<BrokenRule> DeleteConsiderList(IConsiderList materialList, bool propagate)
        {
            // Null input returns an empty list, unlike InsertConsiderList, which returns null.
            if (materialList == null)
                return new List<Foundation.Validation.BrokenRule>();

            DeleteConsiderListInternal(materialList, propagate);
            return DataModel.Instance.Commit();
        }

        private void DeleteConsiderListInternal(IConsiderList materialList, bool propagate)
        {
            string mlName = materialList.Name;
            IApplicationCategory appCat = materialList.ApplicationCategory;
            ConsiderList consList = (ConsiderList)materialList;
            IOrganization org = consList.ConfigurationBlock.Organization;
            // The list itself is always deleted. Propagation applies only to a top-level category
            // and removes same-named lists, matched case-insensitively, in each sub-category
            // without further recursion. Deleting a sub-category list leaves its parent list
            // alone.
            ConsiderListManagerBC.Delete(consList);
            if (propagate && appCat.ParentApplicationCategory == null)
            {
                IList<IApplicationCategory> subAppCats = MaterialLists.GetSubApplicationCategories(appCat);
                foreach (IApplicationCategory subAppCat in subAppCats)
                {
                    IConsiderList existingML = MaterialLists.GetAllConsiderLists(subAppCat, org).Where(c => c.Name.ToLower().Equals(mlName.ToLower())).FirstOrDefault();
                    if (existingML != null)
                    {
                        DeleteConsiderListInternal(existingML, false);
                    }
                }
            }
        }

        public IList<BrokenRule> DeleteConsiderList(IConsiderList materialList)
        {
            // Propagates by default.
            return DeleteConsiderList(materialList, true);
        }

        public string GetV2InventoryId(LormeNix.MaterialManagement.BusinessEntities.ConsiderList materialList)
        {
            // The empty string means no mapping, and a null list returns it at once.
            string invId = string.Empty;
            if (materialList == null)
            {
                return invId;
            }
            // The whole mapping table is loaded on first use and then kept on this instance.
            if (_V2InventoryIdMappings == null)
            {
                _V2InventoryIdMappings = ConsiderListAD.GetV2InventoryIDMappings();
            }
            // A list that no longer resolves by id drops any cached mapping and yields empty. A
            // resolved list missing from the cache is queried on its own and cached only when an
            // id comes back, so a list without one is queried again on each call.
            ConsiderList cachedMaterialList = Instance.GetConsiderList(materialList.Id);
            if (cachedMaterialList == null)
            {
                if (_V2InventoryIdMappings.ContainsKey(materialList.Id))
                {
                    _V2InventoryIdMappings.Remove(materialList.Id);
                }
            }
            else
            {
                if (!_V2InventoryIdMappings.ContainsKey(materialList.Id))
                {
                    invId = ConsiderListAD.GetInventoryIdByConsiderListsId(materialList.Id);
                    if (!string.IsNullOrEmpty(invId))
                    {
                        _V2InventoryIdMappings.Add(materialList.Id, invId);
                    }
                }
                else
                {
                    invId = _V2InventoryIdMappings[materialList.Id];
                }
            }
            return invId;
        }

        /// <summary>
        /// Gets the consider lists id by the inventory ID.
        /// </summary>
        /// <param name="invId">The inv id.</param>
        /// <param name="applicationCategory">The application category.</param>
        /// <param name="org">The org.</param>
        /// <returns></returns>
        public Guid? GetConsiderListsIDByInventoryID(string invId, IApplicationCategory applicationCategory, IOrganization org)
        {
            // The lookup is scoped to the application category and the organization's nearest
            // costing block; a null organization means the root.
            Guid configurationBlockId = Instance.GetCostingConfigurationBlock(org).Id;
            return ConsiderListAD.GetIdByInventoryId(invId, applicationCategory.Id, configurationBlockId);
        }

        /// <summary>
        /// Used by plugins to create lists whose names are already guids.
        /// </summary>
        public bool AddV2InventoryIdMapping(Guid materialListsId, string inventoryId)
        {
            // Written straight through the data-access class. The in-memory map picks the value up
            // on a later GetV2InventoryId call for a list it does not yet hold.
            return ConsiderListAD.AddV2InventoryIdMapping(materialListsId, inventoryId);
        }

        #endregion

        #region Defining Engineering Lumbers

        /// <summary>
        /// Adds the alternate lumber.
        /// </summary>
        /// <param name="existingMaterial">The existing material. If this is null, a new material is created; otherwise, the supplied material information replaces its counterpart to the found existing material</param>
        /// <param name="memberLumbers">The member lumbers.</param>
        /// <returns></returns>
        public AlternateLumber AddAlternateLumber(IAlternateLumber existingMaterial, string legacyId, ILumber[] memberLumbers)
        {
            // Defaults to normalizing the legacy id and applying no name extension.
            return AddAlternateLumber(existingMaterial, legacyId, memberLumbers, false);
        }
        public AlternateLumber AddAlternateLumber(IAlternateLumber existingMaterial, string legacyId, ILumber[] memberLumbers, bool useExistingLegacyId)
        {
            return AddAlternateLumber(existingMaterial, legacyId, memberLumbers, useExistingLegacyId, null);
        }

        public AlternateLumber AddAlternateLumber(IAlternateLumber existingMaterial, string legacyId, ILumber[] memberLumbers, bool useExistingLegacyId, string nameExtension)
        {
            AlternateLumber existing = existingMaterial as AlternateLumber;
            AlternateLumber newMaterial = null;

            // Normalizing sorts and expands the member ids so equal member sets share one legacy
            // id; a literal id skips this step.
            if (!useExistingLegacyId)
                legacyId = NormalizeAlternateLumberLegacyId(legacyId);

            if (existing == null)
            {
                // With useExistingLegacyId and a Guid-shaped legacyId, that Guid becomes the
                // material id and legacyId is cleared, so no engineering mapping is added later.
                Guid id = GetNewId(useExistingLegacyId, ref legacyId);
                newMaterial = new AlternateLumber(id, String.Empty, String.Empty, String.Empty, String.Empty, null, null, MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(typeof(AlternateLumber)), false, new System.Data.SqlTypes.SqlBinary(new byte[8]));
            }
            else
            {
                // An existing material is cloned and its members are cleared, then rebuilt from
                // memberLumbers, so the result holds exactly the input members rather than a merge
                // with the old ones.
                newMaterial = existing.Clone() as AlternateLumber;
                newMaterial.HybridMembers.Clear();
            }

            foreach (ILumber memberLumber in memberLumbers)
            {
                // Any member the manager refuses ends the call with null before anything is saved.
                if (!AlternateLumberManagerBC.AddMemberLumber(newMaterial, memberLumber, HybridMixedOptions.BothDimensionsAndHybridGradesAndMixLayersControllable))
                    return null;
            }


            // A name extension turns the result into a separate material with a new id. It is
            // then inserted through saveUDMChanges, even when an existing material was given.
            if (!string.IsNullOrEmpty(nameExtension))
            {
                BCHelper.SetId(newMaterial, Guid.NewGuid());
                newMaterial.OriginalName += nameExtension;
                existing = null;
            }


            // Inserts when existing is null and updates otherwise. The result is null when the
            // commit reports broken rules or the legacy id mapping fails.
            return (AlternateLumber)saveUDMChanges(existing, newMaterial, legacyId);
        }

        internal MATERIAL_TYPE NormalizeLegacyType(MATERIAL_TYPE matType)
        {
            // MacroBeamWood is folded into MacroWood, so both types produce the same legacy id
            // text.
            if (matType == MATERIAL_TYPE.MacroBeamWood)
                matType = MATERIAL_TYPE.MacroWood;

            return matType;
        }

        internal string NormalizeLegacyId(MATERIAL_TYPE matType, string legacyId)
        {
            // Only odd size and alternate lumber ids are rewritten; every other type's id is
            // returned unchanged.
            switch (matType)
            {
                case MATERIAL_TYPE.MATERIAL_ODD_SIZE_LUMBER:
                    legacyId = NormalizeOddSizeLumberLegacyId(legacyId);
                    break;
                case MATERIAL_TYPE.MATERIAL_ALTERNATE_LUMBER:
                    legacyId = NormalizeAlternateLumberLegacyId(legacyId);
                    break;
            }

            return legacyId;
        }

        /// <summary>
        /// One parsed member of an alternate lumber legacy id: its type and its id text.
        /// </summary>
        internal class TypeAndId
        {
            internal MATERIAL_TYPE matType;
            internal string matId;
        }

        internal IList<TypeAndId> ParseAlternateLumberLegacyId(string legacyId)
        {
            System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;

            // Elements are taken in pairs as type then id, and a trailing unpaired element is
            // ignored. A type that is not an integer makes Convert.ToInt32 throw FormatException.
            string[] decomps = legacyId.Split('|');
            List<TypeAndId> materialIds = new List<TypeAndId>();

            for (int i = 0; i < decomps.Length - 1; i += 2)
            {
                TypeAndId compIds = new TypeAndId();
                compIds.matType = (MATERIAL_TYPE)Convert.ToInt32(decomps[i], inv);
                compIds.matId = decomps[i + 1];
                materialIds.Add(compIds);
            }

            //this is where the unlimited multiples of the same material have to be dealt with
            //we have the member lumbers sorted by its material ID, which effectively means that
            //we can treat the subset where the material ID is the same with 
            //a simple quantity checking. i.e. we just need the count of the subset which make up the legacy
            //ID string for the material, such that A|1|B|2 could mean the material A only have 1 member, whereas
            //B has 2 members. we also need to parse the n^ syntax, which means n members must be derived from the
            //immediate preceeding material ID.

            //basically we have materialIds holding normalized data for us.  from here, the normalized list of materialIDs will
            //have to be sorted.  if the IDs match, then they can stay matched without any more effort.  if they have different ids, we need to 
            // then check if the id has a caret.  if it does, then we know we have to replicate it by as many times as the caret follows it.  given our string manipulation code, the life gets pretty
            //easy.  if it is 1 or 0, do nothing.

            for (int i = 0; i < materialIds.Count; i++)
            {
                // An id ending in ^n is cut to the text before the caret, and n-1 copies are
                // inserted ahead of it, with i advanced past them so they are not parsed again. A
                // caret at index 0 is left in place, and a trailing caret or an n of 0 or 1 adds
                // no copies. Example: B^3 becomes B, B, B.
                string id = materialIds[i].matId;
                MATERIAL_TYPE mType = materialIds[i].matType;
                int caretLoc = id.IndexOf('^');

                if (caretLoc > 0)
                {
                    string realId = id.Substring(0, caretLoc);
                    materialIds[i].matId = realId;
                    if (caretLoc < (id.Length - 1))
                    {
                        int multipleValue = Convert.ToInt32(id.Substring(caretLoc + 1), inv);
                        for (int j = 1; j < multipleValue; j++)
                        {
                            TypeAndId nTai = new TypeAndId();
                            nTai.matType = mType;
                            nTai.matId = realId;
                            materialIds.Insert(i, nTai);
                            i++;
                        }
                    }
                }
            }

            // Sorted by id with string CompareTo, so the result does not depend on the order in
            // which members were given.
            materialIds.Sort((x, y) => x.matId.CompareTo(y.matId));

            return materialIds;
        }

        internal string NormalizeAlternateLumberLegacyId(string legacyId)
        {
            // An input that yields no pairs, such as one without any separator, is returned
            // unchanged.
            IList<TypeAndId> matIds = ParseAlternateLumberLegacyId(legacyId);

            if (matIds.Count == 0)
                return legacyId;

            StringBuilder newLegacyId = new StringBuilder();
            bool firstDone = false;
            // Rebuilt as type|id pairs with legacy types folded. Example: t2|B^2|t1|A becomes
            // t1|A|t2|B|t2|B when neither type is folded.
            foreach (TypeAndId id in matIds)
            {
                if (firstDone)
                    newLegacyId.Append("|");
                newLegacyId.Append((int)NormalizeLegacyType(id.matType)).Append("|").Append(id.matId);
                firstDone = true;
            }

            return newLegacyId.ToString();
        }

        internal void ParseOddSizeLumberLegacyId(string legacyId, out MATERIAL_TYPE matType, out string timberId, out string oddWidth, out string oddDepth)
        {
            matType = MATERIAL_TYPE.NONE;
            timberId = null;
            oddWidth = null;
            oddDepth = null;
            string[] decomps = legacyId.Split('~');

            // Fewer than four parts leave every output at its default, NONE and nulls; parts after
            // the fourth are ignored.
            if (decomps != null && decomps.Length > 3)
            {
                System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
                matType = (MATERIAL_TYPE)Convert.ToInt32(decomps[0], inv);
                timberId = decomps[1];
                oddWidth = decomps[2];
                oddDepth = decomps[3];
            }
        }

        internal string NormalizeOddSizeLumberLegacyId(string legacyId)
        {
            MATERIAL_TYPE matType;
            string parentId, width, depth;
            ParseOddSizeLumberLegacyId(legacyId, out matType, out parentId, out width, out depth);

            // Ids that cannot be parsed are returned as given.
            if (matType == MATERIAL_TYPE.NONE)
                return legacyId;

            // For OddSizeLumberWood the width and depth parts swap places. Example: t~P~W~D
            // becomes t~P~D~W.
            if (matType == MATERIAL_TYPE.OddSizeLumberWood)
            {
                string dummy = width;
                width = depth;
                depth = dummy;
            }

            StringBuilder newLegacyId = new StringBuilder();
            // Rebuilt from the first four parts only, with the type folded by NormalizeLegacyType.
            newLegacyId.Append((int)NormalizeLegacyType(matType)).Append('~').Append(parentId).Append('~').Append(width).Append('~').Append(depth);

            return newLegacyId.ToString();
        }

        internal Material AddMaterial(Material material)
        {
            // Inserts without committing; the caller's commit saves the material.
            return MaterialCategoryAD.InsertMaterial(material);
        }


        /// <summary>
        /// Adds the odd size lumber.
        /// </summary>
        /// <param name="existingMaterial">The existing material. If this is null, a new material is created; otherwise, the supplied material information replaces its counterpart to the found existing material</param>
        /// <param name="widthUndersize">The width undersize.</param>
        /// <param name="depthUndersize">The depth undersize.</param>
        /// <returns></returns>
        public OddSizeLumber AddOddSizeLumber(IOddSizeLumber existingMaterial, string legacyId, IWoodMaterial baseMaterial, float depthUndersize, float widthUndersize,
                                                OddSizeTreatmentType treatmentType, string treatmentCode, bool isCambered, float camberRadius,
                                                float nominalDepthUndersize = 0.0f, float nominalWidthUndersize = 0.0f)
        {
            // Defaults to normalizing the legacy id and applying no name extension.
            return AddOddSizeLumber(existingMaterial, legacyId, baseMaterial, depthUndersize, widthUndersize, treatmentType, treatmentCode, isCambered, camberRadius, nominalDepthUndersize, nominalWidthUndersize, false);
        }

        public OddSizeLumber AddOddSizeLumber(IOddSizeLumber existingMaterial, string legacyId, IWoodMaterial baseMaterial, float depthUndersize, float widthUndersize,
                                                OddSizeTreatmentType treatmentType, string treatmentCode, bool isCambered, float camberRadius,
                                                float nominalDepthUndersize, float nominalWidthUndersize, bool useExistingLegacyId)
        {
            return AddOddSizeLumber(existingMaterial, legacyId, baseMaterial, depthUndersize, widthUndersize, treatmentType, treatmentCode, isCambered, camberRadius, nominalDepthUndersize, nominalWidthUndersize, useExistingLegacyId, null);
        }

        public OddSizeLumber AddOddSizeLumber(IOddSizeLumber existingMaterial, string legacyId, IWoodMaterial baseMaterial, float depthUndersize, float widthUndersize,
                                                OddSizeTreatmentType treatmentType, string treatmentCode, bool isCambered, float camberRadius,
                                                float nominalDepthUndersize, float nominalWidthUndersize, bool useExistingLegacyId, string nameExtension)
        {
            OddSizeLumber existing = existingMaterial as OddSizeLumber;
            OddSizeLumber newMaterial = null;

            if (!useExistingLegacyId)
                legacyId = NormalizeOddSizeLumberLegacyId(legacyId);

            if (existing == null)
            {
                Guid id = GetNewId(useExistingLegacyId, ref legacyId);
                newMaterial = new OddSizeLumber(id, baseMaterial, depthUndersize, widthUndersize, nominalDepthUndersize, nominalWidthUndersize, MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(typeof(OddSizeLumber)), treatmentType, treatmentCode, isCambered, camberRadius);
            }
            else
            {
                // For an existing material, only the parent lumber and the two undersizes are
                // replaced before the id, name and size are recomputed. The nominal undersizes,
                // treatment and camber arguments are applied only when a new material is built.
                newMaterial = existing.Clone() as OddSizeLumber;
                newMaterial.ParentLumber = baseMaterial;
                newMaterial.DepthUndersize = depthUndersize;
                newMaterial.WidthUndersize = widthUndersize;
                newMaterial.UpdateIdNameAndSize();
            }



            // As in AddAlternateLumber, a name extension makes a separate material with a new id,
            // which is inserted instead of updating the existing one.
            if (!string.IsNullOrEmpty(nameExtension))
            {
                BCHelper.SetId(newMaterial, Guid.NewGuid());
                newMaterial.OriginalName += nameExtension;
                existing = null;
            }

            return (OddSizeLumber)saveUDMChanges(existing, newMaterial, legacyId);
        }

        public UserDefinedSheet AddUserDefinedSheet(IUserdefinedSheet existingMaterial, string legacyId, string name, string description, float width, float length, float thickness, float weight, string grade, SheetProductTypeEnum productTypeEnum)
        {
            // Treats the supplied legacy id as a legacy id, not as a possible Guid.
            return AddUserDefinedSheet(existingMaterial, legacyId, name, description, width, length, thickness, weight, grade, productTypeEnum, false);
        }
        public UserDefinedSheet AddUserDefinedSheet(IUserdefinedSheet existingMaterial, string legacyId, string name, string description, float width, float length, float thickness, float weight, string grade, SheetProductTypeEnum productTypeEnum, bool useExistingLegacyId)
        {
            UserDefinedSheet existing = existingMaterial as UserDefinedSheet;
            UserDefinedSheet newMaterial = null;

            // The predefined sheet category is first brought back from the obsolete set, so the
            // new material's category is active in the cache.
            RestoreObsoletePredefinedUDMatCat(MaterialCategoryKey.UDMSheetTypeId);

            if (existing == null)
            {
                System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
                Guid id = GetNewId(useExistingLegacyId, ref legacyId);
                newMaterial = new UserDefinedSheet(id, name, MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(typeof(UserDefinedSheet)), null);

                // New materials get their property values linked through the manager, since no
                // category properties are passed.
                RealiseMaterialProperties(newMaterial);
            }
            else
            {
                // Existing materials are cloned and renamed. The fields below then overwrite every
                // listed value in both cases.
                newMaterial = existing.Clone() as UserDefinedSheet;

                newMaterial.OriginalName = name;
            }

            newMaterial.Description = description;
            newMaterial.Width = width;
            newMaterial.Length = length;
            newMaterial.Thickness = thickness;
            // For sheets, the weight argument is stored as mass per unit area.
            newMaterial.MassPerUnitArea = weight;
            newMaterial.Grade = grade;
            newMaterial.ProductType = productTypeEnum;

            return (UserDefinedSheet)saveUDMChanges(existing, newMaterial, legacyId);
        }

        public UserDefinedStrip AddUserDefinedStrip(IUserdefinedStrip existingMaterial, string legacyId, string name, string description, float width, float thickness, float weight, string grade)
        {
            return AddUserDefinedStrip(existingMaterial, legacyId, name, description, width, thickness, weight, grade, false);
        }
        public UserDefinedStrip AddUserDefinedStrip(IUserdefinedStrip existingMaterial, string legacyId, string name, string description, float width, float thickness, float weight, string grade, bool useExistingLegacyId)
        {
            UserDefinedStrip existing = existingMaterial as UserDefinedStrip;
            UserDefinedStrip newMaterial = null;

            // Same flow as AddUserDefinedSheet with the strip category; the weight is stored as
            // mass per unit length.
            RestoreObsoletePredefinedUDMatCat(MaterialCategoryKey.UDMStripBracingTypeId);

            if (existing == null)
            {
                System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
                Guid id = GetNewId(useExistingLegacyId, ref legacyId);
                newMaterial = new UserDefinedStrip(id, name, MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(typeof(UserDefinedStrip)), null);

                RealiseMaterialProperties(newMaterial);
            }
            else
            {
                newMaterial = existing.Clone() as UserDefinedStrip;

                newMaterial.OriginalName = name;
            }

            newMaterial.Description = description;
            newMaterial.Width = width;
            newMaterial.Thickness = thickness;
            newMaterial.MassPerUnitLength = weight;
            newMaterial.Grade = grade;

            return (UserDefinedStrip)saveUDMChanges(existing, newMaterial, legacyId);
        }

        public UserDefinedRectangular AddUserDefinedRectangular(IUserdefinedRectangular existingMaterial, string legacyId,
                                                                string name, string description,
                                                                float nominalWidth, float nominalDepth,
                                                                float actualWidth, float actualDepth,
                                                                string grade, float weight,
                                                                string treatment, string condition, string size)
        {
            return AddUserDefinedRectangular(existingMaterial, legacyId, name, description, nominalWidth, nominalDepth, actualWidth, actualDepth, grade, weight, treatment, condition, size, false);
        }

        public UserDefinedRectangular AddUserDefinedRectangular(IUserdefinedRectangular existingMaterial, string legacyId,
                                                                string name, string description,
                                                                float nominalWidth, float nominalDepth,
                                                                float actualWidth, float actualDepth,
                                                                string grade, float weight,
                                                                string treatment, string condition, string size, bool useExistingLegacyId)
        {
            UserDefinedRectangular existing = existingMaterial as UserDefinedRectangular;
            UserDefinedRectangular newMaterial = null;

            // Same flow as AddUserDefinedSheet with the rectangular category. Nominal and actual
            // sizes are kept separately, and the weight is stored as Weight.
            RestoreObsoletePredefinedUDMatCat(MaterialCategoryKey.UDMRectangularTypeId);

            if (existing == null)
            {
                //create a new material
                System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;

                Guid id = GetNewId(useExistingLegacyId, ref legacyId);

                newMaterial = new UserDefinedRectangular(id, name, MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(typeof(UserDefinedRectangular)), null);

                RealiseMaterialProperties(newMaterial);
            }
            else
            {
                newMaterial = existing.Clone() as UserDefinedRectangular;

                newMaterial.OriginalName = name;
            }

            newMaterial.Description = description;
            newMaterial.NominalWidth = nominalWidth;
            newMaterial.NominalDepth = nominalDepth;
            newMaterial.Width = actualWidth;
            newMaterial.Depth = actualDepth;
            newMaterial.Weight = weight;
            newMaterial.Grade = grade;
            newMaterial.Treatment = treatment;
            newMaterial.Condition = condition;
            newMaterial.Size = size;

            return (UserDefinedRectangular)saveUDMChanges(existing, newMaterial, legacyId);
        }

        public UserDefinedIShape AddUserDefindIShape(IUserdefinedIShape existingMaterial, string legacyId,
                                                    string name, string description, float width, float depth,
                                                    string grade, float weight, string treatment,
                                                    float flangeDepth, float webThickness)
        {
            return AddUserDefindIShape(existingMaterial, legacyId, name, description, width, depth, grade, weight, treatment, flangeDepth, webThickness, false);
        }
        public UserDefinedIShape AddUserDefindIShape(IUserdefinedIShape existingMaterial, string legacyId,
                                                    string name, string description, float width, float depth,
                                                    string grade, float weight, string treatment,
                                                    float flangeDepth, float webThickness, bool useExistingLegacyId)
        {
            UserDefinedIShape existing = existingMaterial as UserDefinedIShape;
            UserDefinedIShape newMaterial = null;

            // Same flow with the I-shape category. The weight becomes mass per unit length, and
            // the flange depth and web thickness are set after the common fields.
            RestoreObsoletePredefinedUDMatCat(MaterialCategoryKey.UDMIShapeTypeId);

            if (existing == null)
            {
                //create a new material
                Guid id = GetNewId(useExistingLegacyId, ref legacyId);

                newMaterial = new UserDefinedIShape(id, name, MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(typeof(UserDefinedIShape)), null);

                RealiseMaterialProperties(newMaterial);
            }
            else
            {
                newMaterial = existing.Clone() as UserDefinedIShape;

                newMaterial.OriginalName = name;
            }

            newMaterial.Description = description;
            newMaterial.Width = width;
            newMaterial.Depth = depth;
            newMaterial.MassPerUnitLength = weight;
            newMaterial.Grade = grade;
            newMaterial.Treatment = treatment;

            newMaterial.FlangeDepth = flangeDepth;
            newMaterial.WebThickness = webThickness;

            return (UserDefinedIShape)saveUDMChanges(existing, newMaterial, legacyId);
        }

        private static void RestoreObsoletePredefinedUDMatCat(Guid matCatId)
        {
            // Brings a predefined category back into use when it is absent from the category cache
            // but held among the obsolete categories. The obsolete flag is cleared, the handle
            // moves from the obsolete collection to the active one, and the cache is updated with
            // a new model's entity. A category already cached, or not found among the obsolete
            // ones, is left alone.
            MaterialCategoryModel observatyPredefinedMatCatModel = DataModel.Instance.MaterialCategoryCache.Where(mcm => mcm.Id == matCatId).FirstOrDefault();
            if (observatyPredefinedMatCatModel == null)
            {
                MaterialCategoryHandle observatyPredefinedMatCatHandle = DataModel.Instance.DataHandle.GetObsoleteMaterialCategory(matCatId);
                if (observatyPredefinedMatCatHandle != null)
                {
                    observatyPredefinedMatCatHandle.IsObsolete = false;
                    DataModel.Instance.DataHandle.MaterialCategoryCollection.Add(observatyPredefinedMatCatHandle);
                    DataModel.Instance.DataHandle.ObsoleteMaterialCategories.Remove(observatyPredefinedMatCatHandle);

                    MaterialCategory category = new MaterialCategoryModel(observatyPredefinedMatCatHandle, DataModel.Instance).Entity;
                    DataModel.Instance.MaterialCategoryCache.Update(category);
                }
            }
        }

        private Guid GetNewId(bool useExistingLegacyId, ref string legacyId)
        {
            // Returns a fresh Guid unless the caller asked to use the legacy id and it parses as a
            // Guid. In that case legacyId is cleared so saveUDMChanges adds no engineering
            // mapping. Example: useExistingLegacyId with text that is not a Guid keeps both the
            // fresh Guid and the text.
            Guid id = Guid.NewGuid();
            // TryParse writes into a separate variable, so the fresh Guid survives a failed parse.
            Guid parsedId;
            if (useExistingLegacyId && Guid.TryParse(legacyId, out parsedId))
            {
                id = parsedId;
                legacyId = null;
            }
            return id;
        }

        private IMaterial saveUDMChanges(Material existingMaterial, Material newMaterial, string legacyId)
        {
            // Inserts a new material or updates an existing one, commits, and returns null when
            // the commit reports broken rules. For inserts the legacy id mapping is added after
            // the commit, so a null result here can follow a material that was already saved. On
            // success the stored material is fetched again by key, rather than returning
            // newMaterial.
            if (existingMaterial == null)
            {
                MaterialCategoryAD.InsertMaterial(newMaterial);
                List<BrokenRule> waning = DataModel.Instance.Commit();
                if (waning != null && waning.Count > 0)
                {
                    return null;
                }

                if (!string.IsNullOrEmpty(legacyId) && !AddEngineeringMaterialsId(newMaterial, legacyId))
                {
                    return null;
                }
            }
            else
            {
                MaterialCategoryAD.UpdateMaterial(newMaterial);
                List<BrokenRule> waning = DataModel.Instance.Commit();
                if (waning != null && waning.Count > 0)
                {
                    return null;
                }
            }
            return MaterialCategoryAD.GetMaterial(newMaterial.Key);
        }

        /// <summary>
        /// Adds the rounding wastage scheme.
        /// </summary>
        /// <param name="existingIScheme">The existing scheme. If this is null, a new material is created; otherwise, the supplied information replaces its counterpart to the found existing material</param>
        /// <returns></returns>
        public RoundingWastageScheme AddRoundingWastageScheme(IRoundingWastageScheme existingIScheme, string name, string description, Guid configurationBlockID, bool isObsolete)
        {
            // A new scheme is always a LengthRoundingWastageScheme; an existing one is cloned,
            // given the new values and updated. Either way the whole DataModel is committed, and
            // broken rules make the result null.
            RoundingWastageScheme existing = existingIScheme as RoundingWastageScheme;
            RoundingWastageScheme scheme = null;

            if (existing == null)
            {
                scheme = new LengthRoundingWastageScheme(Guid.NewGuid(), name, description, configurationBlockID, isObsolete, new System.Data.SqlTypes.SqlBinary(new byte[8]));
                RoundingWastageSchemeManagerBC.Insert(scheme);
            }
            else
            {
                scheme = (RoundingWastageScheme)((LormeNix.Infrastructure.Entity.BaseEntity)existing).Clone();
                scheme.Name = name;
                scheme.Description = description;
                scheme.ConfigurationBlockID = configurationBlockID;
                scheme.IsObsolete = isObsolete;
                RoundingWastageSchemeManagerBC.Update(scheme);
            }

            List<BrokenRule> waning = MaterialManagement.BusinessModel.DataModel.Instance.Commit();
            if (waning != null && waning.Count > 0)
            {
                return null;
            }

            return scheme;
        }

        /// <summary>
        /// Adds the rounding wastage rule.
        /// </summary>
        /// <param name="existingIRule">The existing rule. If this is null, a new rule is created; otherwise, the supplied information replaces its counterpart to the found existing rule</param>
        /// <param name="stockType">The StockTypeEnum</param>
        /// <param name="stockValue">The stockValue</param>
        /// <returns></returns>
        public LengthRoundingWastageRule AddRoundingWastageRule(ILengthRoundingWastageRule existingIRule,
                                                                Guid roundingWastageSchemesID, Guid? trussTypeID, EntityTypeMember memberType,
                                                                Guid? applicationCategoriesID, Guid? materialCategoriesID,
                                                                float maxLength, bool isOverLength, WastageTypeEnum wastageType,
                                                                float wastageValue, StockTypeEnum stockType, float stockValue,
                                                                CostTypeEnum costType, bool isObsolete)
        {

            // The truss type is turned into its sub-group within the rounding wastage group. The
            // update path stores that sub-group id, while a new rule's constructor receives
            // trussTypeID itself.
            EntityTypeManager entityTypeManager = EntityTypeManager.GetInstance(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext);
            Guid? subTypeID = trussTypeID.HasValue ? entityTypeManager.GetSubGroupIDByEntityTypeID(trussTypeID.Value, entityTypeManager.GetRoundingWastageGroup()) : (Guid?)null;
            LengthRoundingWastageRule existing = existingIRule as LengthRoundingWastageRule;
            LengthRoundingWastageRule rule = null;

            if (existing == null)
            {
                rule = new LengthRoundingWastageRule(Guid.NewGuid(), roundingWastageSchemesID, trussTypeID, memberType, applicationCategoriesID, materialCategoriesID, maxLength, wastageType, wastageValue, stockType, stockValue, costType, isObsolete, new System.Data.SqlTypes.SqlBinary(new byte[8]));
                RoundingWastageSchemeManagerBC.Insert(rule);
            }
            else
            {
                rule = (LengthRoundingWastageRule)((LormeNix.Infrastructure.Entity.BaseEntity)existing).Clone();
                rule.SchemesID = roundingWastageSchemesID;
                rule.EntityTypeSubGroupID = subTypeID;
                rule.Member = memberType;
                rule.ApplicationCategoriesID = applicationCategoriesID;
                rule.MaterialCategoriesID = materialCategoriesID;
                rule.MaxLength = maxLength;
                rule.WastageType = wastageType;
                rule.WastageValue = wastageValue;
                rule.StockType = stockType;
                rule.StockValue = stockValue;
                rule.CostType = costType;
                rule.IsObsolete = isObsolete;
                RoundingWastageSchemeManagerBC.Update(rule);
            }

            // Broken rules from the commit make the result null.
            List<BrokenRule> waning = DataModel.Instance.Commit();
            if (waning != null && waning.Count > 0)
            {
                return null;
            }

            return rule;
        }
        #endregion

        #region Core Updating

        /// <summary>
        /// Use this API to set a material in or out of the organization's inventory and save the change
        /// </summary>
        /// <param name="material"></param>
        /// <param name="org"></param>
        /// <param name="inInventory"></param>
        /// <returns></returns>
        public List<BrokenRule> SetV2MaterialInInventoryWithSave(IMaterial material, IOrganization org, bool inInventory)
        {
            // Sets the flag with no color change, then commits all pending DataModel changes.
            SetV2MaterialInInventory(material, org, inInventory, null);

            // flush cache
            return DataModel.Instance.Commit();
        }

        public void SetV2MaterialInInventory(IMaterial material, IOrganization org, bool inInventory, string color = null)
        {
            // A null material is ignored.
            if (material == null)
            {
                return;
            }

            IConfigurationBlock cBlk = GetCostingConfigurationBlock(org);
            MaterialKey matKey = material.Key;

            // The flag lives on the organization's nearest costing block. A color is written only
            // when one is given, and nothing is committed.
            BlockModel bModel = DataModel.Instance.BlockCache[(LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)cBlk];

            bModel.SetInventory(matKey, inInventory);
            if (color != null)
            {
                bModel.SetColor(matKey, color);
            }
        }

        internal void SetV2MaterialInInventory(MATERIAL_TYPE matType, string legId, IOrganization org, bool inInventory)
        {
            // A material not found by type and legacy id is passed on as null and then ignored.
            IMaterial material = Definitions.FindMaterial(matType, legId);
            SetV2MaterialInInventory(material, org, inInventory);
        }

        #endregion
        #region Querying Manufacturer

        public IList<IManufacturer> GetManufacturers()
        {
            // Builds a new list on each call, holding every manufacturer entity in the cache.
            return DataModel.Instance.ManufacturerCache.Select(m => m.Entity).ToList<IManufacturer>();
        }

        public IManufacturer GetManufacturer(Guid manufacturerId)
        {
            // Null for an id that is not in the cache.
            if (!DataModel.Instance.ManufacturerCache.Contains(manufacturerId))
            {
                return null;
            }
            return DataModel.Instance.ManufacturerCache[manufacturerId].Entity;
        }

        public void InitializingMMSSpecificContext()
        {
            // Needs a running WPF Application. Both dictionaries are loaded as pack resources and
            // merged into Application.Current's resources in this order.
            ResourceDictionary style = (ResourceDictionary)Application.LoadComponent(new Uri("/LormeNix.MaterialManagement.MultiSelectTreeView;component/Themes/MultiSelectTree.xaml", UriKind.Relative));
            Application.Current.Resources.MergedDictionaries.Add(style);

            style = (ResourceDictionary)Application.LoadComponent(new Uri("/LormeNix.MaterialManagement.UI;component/UMMSLocalResources.xaml", UriKind.Relative));
            Application.Current.Resources.MergedDictionaries.Add(style);
        }

        public MaterialCompatibilityCodes CheckMemberMaterialCompatibility(Guid entityTypeId, IEnumerable<Tuple<EntityTypeMember, OrientationOptionsEnum, IMaterial>> memberMaterials)
        {
            // Returns the OR of every compatibility check. No members, or an unknown entity type,
            // give 0.
            MaterialCompatibilityCodes checkResults = 0;

            if (memberMaterials == null || !memberMaterials.Any())
                return checkResults;

            LormeNix.EntityTypes.EntityType type = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityType(entityTypeId);
            if (type == null)
                return checkResults;

            foreach (Tuple<EntityTypeMember, OrientationOptionsEnum, IMaterial> member in memberMaterials)
            {
                // find the member option of the specific member
                EntityTypeMemberOption memberOption = type.MemberOptions.FirstOrDefault(mem => mem.Type == member.Item1);
                // Members without an option for their type, or whose option has compatibility type
                // None, are skipped. Otherwise the first tuple of the partner member type is
                // checked against this member with the option's code, and a member with no such
                // partner tuple adds nothing.
                if (memberOption != null)
                {
                    // skip none compatibility type
                    if (memberOption.MaterialCompatibilityType != EntityTypeMember.None)
                    {
                        // find the material of the compatibility check member
                        Tuple<EntityTypeMember, OrientationOptionsEnum, IMaterial> compMember = memberMaterials.FirstOrDefault(item => item.Item1 == memberOption.MaterialCompatibilityType);
                        if (compMember != null)
                        {
                            checkResults |= MemberLumberSettingHelper.CheckMaterialSettingCompatibility(member.Item3, member.Item2,
                                compMember.Item3, compMember.Item2, memberOption.MaterialCompatibilityCode);
                        }
                    }
                }
            }

            return checkResults;
        }


        #endregion

        #region Resetting support

        /// <summary>
        /// returns true if the material instance is null >> this would indicate that the materialApi could be stale, and need to be reset
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public static bool IsNullMaterial(IMaterial material)
        {
            // True for null, the shared null material, any material carrying its id, or a material
            // with an empty id.
            return (material == null || material == MaterialCategory.NullMaterial
                    || material.Id == MaterialCategory.NullMaterial.Id || material.Id == Guid.Empty);
        }

        #endregion

        #region Querying Inventory

        public IEnumerable<IMaterial> GetAggregateMaterials(IMaterialCategory category, IOrganization org, bool isOnlyInventory)
        {
            // A null category throws; a null organization falls back to the root through the
            // costing block lookup.
            if (category == null)
                throw new ArgumentNullException("category");

            IConfigurationBlock block = GetCostingConfigurationBlock(org);
            Guid blockId = block.Id;
            Guid categoryId = category.Id;
            List<IMaterial> materials = new List<IMaterial>();
            MaterialCategoryModel categoryModel = DataModel.Instance.MaterialCategoryCache[categoryId];
            IEnumerable<AggregateMaterialModel> aggregates = DataModel.Instance.AggregateMaterialCache.GetByMaterialCategory(categoryId);
            // Aggregate inventory flags sit under the aggregate product type id, not under the
            // category id.
            if (isOnlyInventory)
            {
                BlockModel blockModel = DataModel.Instance.BlockCache[blockId];
                MaterialCategoryInventoryHandle inventory = blockModel.Handle.InventoryCollection[AggregateProduct.TypeId];
                aggregates = aggregates.Where(p => inventory[p.Id]);
            }

            foreach (AggregateMaterialModel aggregateModel in aggregates)
            {
                AggregateMaterial aggregate = aggregateModel.AggregateMaterial;
                // Aggregate models without an aggregate material are skipped.
                if (aggregate != null)
                {
                    materials.Add(aggregate);
                }
            }
            return materials;
        }

        public IEnumerable<AggregateMaterialModel> GetAggregateMaterials(MaterialCategoryModel category, IOrganization org, bool isOnlyInventory)
        {
            // Returns the cache's models directly. When the result is filtered, the inventory
            // check runs lazily as the caller enumerates.
            if (category == null)
                throw new ArgumentNullException("category");

            IConfigurationBlock block = GetCostingConfigurationBlock(org);
            Guid blockId = block.Id;
            Guid categoryId = category.Id;
            MaterialCategoryModel categoryModel = DataModel.Instance.MaterialCategoryCache[categoryId];
            IEnumerable<AggregateMaterialModel> aggregates = DataModel.Instance.AggregateMaterialCache.GetByMaterialCategory(categoryId);
            if (isOnlyInventory)
            {
                BlockModel blockModel = DataModel.Instance.BlockCache[blockId];
                MaterialCategoryInventoryHandle inventory = blockModel.Handle.InventoryCollection[AggregateProduct.TypeId];
                aggregates = aggregates.Where(p => inventory[p.Id]);
            }
            return aggregates;
        }

        public bool IsMaterialInInventory(IMaterial material, IOrganization organization)
        {
            IConfigurationBlock block = GetCostingConfigurationBlock(organization);
            // Checks the organization's nearest costing block.
            return IsMaterialInInventory(block.Id, material);
        }

        public bool IsMaterialInInventory(Guid idBlock, IMaterial material)
        {
            BlockModel blockModel = DataModel.Instance.BlockCache[idBlock];
            // Looks up the flag by the material's category, then by its id, in the block's
            // inventory.
            return blockModel.Handle.InventoryCollection[material.MaterialCategoriesId][material.Id];
        }

        public bool IsMaterialInInventory(MaterialCost materialCost)
        {
            // A stored InInventory value is returned as it is, so later inventory changes are not
            // seen through this cost. Otherwise the effective date, cost category and material are
            // resolved through DataModel keys as needed and stored back on their owners. Any that
            // cannot be found gives false, and no result is stored.
            if (materialCost.InInventory.HasValue)
                return materialCost.InInventory.Value;

            CostEffectiveDate effectiveDate = materialCost.CostEffectiveDate;
            if (effectiveDate == null)
            {
                EffectiveDateKey dateKey = DataModel.Instance.DataHandle.FindEffectiveDateKey(materialCost.CostEffectiveDateId);
                effectiveDate = DataModel.Instance.CostEffectiveDateCache[dateKey].Entity;
                if (effectiveDate == null)
                    return false;
                materialCost.CostEffectiveDate = effectiveDate;
            }

            MaterialCostCategory costCategory = effectiveDate.MaterialCostCategory;
            if (costCategory == null)
            {
                CostCategoryKey categoryKey = DataModel.Instance.DataHandle.FindCostCategoryKey(effectiveDate.MaterialCostCategoryId);
                costCategory = DataModel.Instance.MaterialCostCategoryCache[categoryKey].Entity;
                if (costCategory == null)
                    return false;
                effectiveDate.MaterialCostCategory = costCategory;
            }

            IMaterial material = materialCost.Material;
            Guid materialCategoryId;
            if (material != null)
            {
                materialCategoryId = material.MaterialCategoriesId;
            }
            else
            {
                // An empty material id means there is no material, so the result is false.
                if (materialCost.MaterialId == Guid.Empty)
                    return false;

                MaterialKey materialKey = DataModel.Instance.DataHandle.FindMaterialKey(materialCost.MaterialId);
                materialCategoryId = materialKey.MaterialCategoryKey;
                material = DataModel.Instance.MaterialCache[materialKey].Entity;
                if (material == null)
                    return false;
                materialCost.Material = material;
            }

            // Inventory is read from the block that owns the cost category rather than from an
            // organization, and the result is then stored on the cost.
            BlockModel blockModel = DataModel.Instance.BlockCache[costCategory.ConfigurationBlockId];
            bool inInventory = blockModel.Handle.InventoryCollection[materialCategoryId][material.Id];
            materialCost.InInventory = inInventory;
            return inInventory;
        }

        public IdValuePair GetDefaultMaterialCostCategoryIdNamePair(Guid blocksId, Guid facilitiesId)
        {
            // Reads the facility costing cache for that block and facility.
            IdValuePair costCategoryInfo = DataModel.Instance.FacilityCostingCache.GetDefaultCostCategoryInfo(blocksId, facilitiesId);
            return costCategoryInfo;
        }

        #endregion

        #region Invalidation

        /// <summary>
        /// Sets all the cache structures holding business entities to null; 
        /// this is equivalent to forcing the entire MaterialAPI to recompiled its data
        /// </summary>
        public static void Invalidate()
        {
            // preserve the old organization
            var orgID = DataModel.Instance.DataHandle.SelectedOrganizationID;

            //allow for existing models to be invalidated.
            DataModel.Instance.Invalidate();


            //release any static data.
            Definitions.Invalidate();
            MaterialLists.Invalidate();
            Costs.Invalidate();
            RoundingWastage.Invalidate();
            SerializationHelpers.Invalidate();
            PartCode.Invalidate();

            // The organization chosen before invalidation is kept if it is still valid. That
            // validity is checked only after every sub-API has been invalidated.
            if (!DataModel.Instance.DataHandle.IsValidOrganization(orgID))
            {
                //jump back up to the top of leaf organization
                orgID = DataModel.Instance.DataHandle.GetRootOrganization().Id;
            }

            DataModel.Instance.DataHandle.SelectOrganization(orgID);
        }

        #endregion 

        #region MaterialsAPI Entry point

        /// <summary>
        /// Obtain a transaction object for changing material library state.
        /// Opens the transaction immediately.
        /// </summary>
        public MaterialTransaction OpenForEdit(IOrganization organization = null)
        {
            // A null organization means the root, and the transaction is built around that
            // organization.
            if (organization == null)
            {
                organization = RootOrganization;
            }

            return new MaterialTransaction(organization);
        }

        public bool CheckForReset(MaterialSoftLock.LockingZone? lockZone, Guid lockOrgId)
        {
            // Both CheckForReset forms pass straight to DataModel; this one is scoped to a lock
            // zone and an organization id.
            return DataModel.Instance.CheckForReset(lockZone, lockOrgId);
        }

        public bool CheckForReset()
        {
            return DataModel.Instance.CheckForReset();
        }



        #endregion
    }
}
