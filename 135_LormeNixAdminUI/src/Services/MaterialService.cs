/*
 * Supplies the admin UI with material costing data for facilities: cost schemes and their
 * effective dates, length, quantity and cost rounding wastage schemes, active standard item lists,
 * and the stock length a material is costed at. Most calls pass through to the injected material
 * cost API, the facility manager or the static MaterialApi. The service keeps no mutable state of
 * its own beyond the three injected dependencies. Each overload that takes a list of facilities
 * runs the per-facility lookup for every facility in turn and then removes duplicates with
 * Distinct, so its result depends on how the handle types define equality.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsAndLabor;
using LormeNix.Administration.BusinessManagers.StandardItemLists;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SyncService;
using LormeNix.EntityTypes;
using LormeNix.Fusion.Resources;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Management.Common.UI.Helpers;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;

namespace LormeNix.Admin.UI.Services
{
    public sealed class MaterialService : IMaterialService
    {
        /// <summary>
        /// Used only when GetMaterialCostSchemes asks the facility manager to refresh a facility's
        /// material cost category links.
        /// </summary>
        private readonly IAdminSyncManager _syncManager;
        private readonly IFacilityManagerBC _facilityManagerBC;
        private readonly IMaterialCostsApi _materialCostsApi;
        
        public MaterialService(IAdminSyncManager syncManager, IFacilityManagerBC facilityManagerBC, IMaterialCostsApi materialCostsApi)
        {
            _syncManager = syncManager;
            _facilityManagerBC = facilityManagerBC;
            _materialCostsApi = materialCostsApi;
            // Runs on every construction, so it happens before any method here calls MaterialApi.
            MaterialApi.Instance.CheckForReset();
        }

        /// <summary>
        /// Tries a length rounding wastage rule first and falls back to a plain stock length
        /// lookup. It returns actualLength unchanged when materialModel is null, or when no rule
        /// applies and either rounding is off or hasStockLengthInformation is false. The category
        /// arguments only affect the rule lookup.
        /// </summary>
        public float GetStockLengthWithWastage(DisplayCategoryModel category, MaterialModel materialModel, float actualLength, IMaterialCostCategoryModel selectedMaterialMaterialCostCategory, bool isRoundedToStockLength, Guid? lengthRoundingWastageSchemeId, bool isAlternateLengthCosting, bool hasStockLengthInformation)
        {
            if (materialModel == null)
            {
                return actualLength;
            }

            // Lumber entities use Regular stock length usage and all other materials use Assigned.
            // The same value feeds both the rule branch and the fallback lookup.
            StockLengthUsageTypes stockLengthUsage = materialModel.Entity is LormeNix.MaterialManagement.BusinessInterfaces.ILumber ? StockLengthUsageTypes.Regular : StockLengthUsageTypes.Assigned;
            // The rule branch needs all four conditions: a stock length material, a scheme id that
            // is present and not Guid.Empty, and rounding switched on. If any one is missing,
            // control falls through to the plain lookup below.
            if (_materialCostsApi.IsStockLengthMaterial(materialModel) && lengthRoundingWastageSchemeId.HasValue && lengthRoundingWastageSchemeId.Value != Guid.Empty && isRoundedToStockLength)
            {
                Guid materialCategoryId = Guid.Empty;
                Guid materialCategoryKey = materialModel.Key.MaterialCategoryKey;

                // The display category can refine the rule lookup. A MaterialCategory entry
                // supplies the category id, and a MaterialCategoryScheme entry replaces the
                // material's own category key. A null category or any other type leaves the id as
                // Guid.Empty and keeps the key from the material.
                if (category != null)
                {
                    if (category.Type == MaterialListType.MaterialCategory)
                    {
                        materialCategoryId = category.Id;
                    }
                    else if (category.Type == MaterialListType.MaterialCategoryScheme)
                    {
                        materialCategoryKey = category.Id;
                    }
                }

                // Get the rule to calculate the wastage
                var lengthRule = MaterialApi.RoundingWastage.GetLengthRoundingWastageRule(actualLength, Guid.Empty, default(EntityTypeMember), materialCategoryId, materialCategoryKey, lengthRoundingWastageSchemeId.Value);

                // When no rule matches, the method does not return here; it goes on to the plain
                // stock length lookup.
                if (lengthRule != null)
                {
                    // selectedMaterialMaterialCostCategory is dereferenced here, so callers must
                    // pass it non-null whenever the rule branch can be taken.
                    var lengthCosts = _materialCostsApi.GetMaterialLengthCosts(selectedMaterialMaterialCostCategory.Handle, materialModel.MaterialHandle, null, true, false);
                    // Set up parameters for calling GetMaterialLengthCost method
                    MaterialCostParams param = new MaterialCostParams
                    {
                        ActualLength = actualLength,
                        StockLengthUsage = stockLengthUsage,
                        LengthRoundingWastageRule = lengthRule,
                        UseAlternateCost = isAlternateLengthCosting
                    };

                    // The result is not taken from a return value; it is read from
                    // param.StockLength after this call.
                    _materialCostsApi.GetMaterialLengthCost(lengthCosts, param);

                    return param.StockLength;
                }
            }

            // EstimateCost method uses this field, when roundedToStockLengthBoolean is true, run GetMaterialStockLength method and when false no need
            if (isRoundedToStockLength && hasStockLengthInformation)
            {
                return _materialCostsApi.GetMaterialStockLength(materialModel, actualLength, stockLengthUsage, true, selectedMaterialMaterialCostCategory, true);
            }

            return actualLength;
        }

        /// <summary>
        /// Returns only the active item lists of the facility, or an empty list for a null
        /// facility.
        /// </summary>
        public List<FacilityItemList> GetStandardItemLists(Facility facility)
        {
            List<FacilityItemList> lstFacilityItemList = new();
            if (facility != null)
            {
                // Item lists are loaded through the facility manager only when the facility holds
                // none. A facility that truly has no lists therefore triggers this load on every
                // call.
                if (!facility.FacilityItemLists.Any())
                {
                    _facilityManagerBC.GetItemListsByFacility(facility);
                }

                foreach (FacilityItemList standardItemList in facility.FacilityItemLists)
                {
                    if (standardItemList.IsActive)
                    {
                        lstFacilityItemList.Add(standardItemList);
                    }
                }
            }
            return lstFacilityItemList;
        }

        /// <summary>
        /// Get material cost schemes for the given facility
        /// </summary>
        public IEnumerable<MaterialCostSchemeHandle> GetMaterialCostSchemes(Facility facility, bool onlyMaterialCostCategorySchemes = false)
        {
            // Refresh facility material cost category collection if needed
            _facilityManagerBC.RefreshMaterialCostCategoryFacilities(facility, _syncManager);

            // facility is dereferenced here, so the single-facility overload does not accept null.
            // Only API schemes whose Id matches a cost category linked to the facility are kept.
            HashSet<Guid> materialCostCategoryFacilityIds = new HashSet<Guid>(facility.GetMaterialCostCategoryFacilities().Select(c => c.MaterialCostCategoriesId));
            // Get all material cost scheme handles for facilities list
            List<MaterialCostSchemeHandle> materialCostSchemes = _materialCostsApi.GetMaterialCostSchemes(facility, onlyMaterialCostCategorySchemes)
                                                                                   .Where(x => materialCostCategoryFacilityIds.Contains(x.Id)).ToList();

            //if the material cost scheme is not found, get the default material cost scheme
            if (!materialCostSchemes.Any())
            {
                // Falling back to the default scheme means this overload always returns at least
                // one element.
                materialCostSchemes.Add(_materialCostsApi.GetDefaultMaterialCostScheme(facility));
            }

            return materialCostSchemes;
        }

        /// <summary>
        /// Get distinct material cost schemes for the given facilities
        /// </summary>
        public IEnumerable<MaterialCostSchemeHandle> GetMaterialCostSchemes(List<Facility> facilities, bool onlyMaterialCostCategorySchemes)
        {
            // Because each facility contributes at least its default scheme, the merged result is
            // empty only when facilities is empty.
            List<MaterialCostSchemeHandle> materialCostSchemes = [];

            foreach (Facility facility in facilities)
            {
                materialCostSchemes.AddRange(GetMaterialCostSchemes(facility, onlyMaterialCostCategorySchemes));
            }

            // Distinct keeps the first occurrence of each equal handle, so the order follows the
            // order of the facilities.
            return materialCostSchemes.Distinct().ToList();
        }

        /// <summary>
        /// Gets material cost effective dates for the given material cost scheme
        /// </summary>       
        public List<string> GetMaterialCostEffectiveDates(MaterialCostSchemeHandle materialCostScheme)
        {
            // The first entry is always the localized today's-date text. Service dates follow it,
            // newest first, formatted with the current culture's short date pattern. For example,
            // a proxy scheme with two service dates yields three entries, while a null or
            // non-proxy scheme yields only the first.
            List<string> lstEffectiveDates = [Resource.CostEffectiveDate_TodaysDate];

            // When material cost scheme is from Service
            if (materialCostScheme != null && materialCostScheme.IsProxy)
            {
                IEnumerable<DateTime> lstServiceEffectiveDates = _materialCostsApi.GetEffectiveDatesByMaterialCostSchemeId(materialCostScheme.Id).OrderByDescending(date => date); // Make sure the dates are in descending order.
                foreach (DateTime date in lstServiceEffectiveDates)
                {
                    lstEffectiveDates.Add(date.ToShortDateString());
                }
            }

            return lstEffectiveDates;
        }

        /// <summary>
        /// Get length rounding wastage schemes for the given facility
        /// </summary>
        public IEnumerable<LengthConsumptionSchemeHandle> GetLengthRoundingWastageSchemes(Facility facility)
        {
            // Single-facility form of the lookup; the list overload below merges these results and
            // removes duplicates.
            return MaterialApi.RoundingWastage.GetLengthConsumptionSchemes(facility);
        }

        /// <summary>
        /// Get distinct length rounding wastage schemes for the given facilities
        /// </summary>
        public IEnumerable<LengthConsumptionSchemeHandle> GetLengthRoundingWastageSchemes(List<Facility> facilities)
        {
            List<LengthConsumptionSchemeHandle> lengthWastageSchemes = [];

            foreach (Facility facility in facilities)
            {
                lengthWastageSchemes.AddRange(MaterialApi.RoundingWastage.GetLengthConsumptionSchemes(facility));
            }

            // Duplicates across facilities are removed by handle equality, in the order they first
            // appear.
            return lengthWastageSchemes.Distinct().ToList();
        }

        /// <summary>
        /// Get quantity rounding wastage schemes for the given facility
        /// </summary>
        public IEnumerable<QuantityConsumptionSchemeHandle> GetQuantityRoundingWastageSchemes(Facility facility)
        {
            return MaterialApi.RoundingWastage.GetQuantityConsumptionSchemes(facility);
        }

        /// <summary>
        /// Get distinct quantity rounding wastage schemes for the given facilities
        /// </summary>
        public IEnumerable<QuantityConsumptionSchemeHandle> GetQuantityRoundingWastageSchemes(List<Facility> facilities)
        {
            List<QuantityConsumptionSchemeHandle> quantityConsumptionSchemes = [];

            foreach (Facility facility in facilities)
            {
                quantityConsumptionSchemes.AddRange(MaterialApi.RoundingWastage.GetQuantityConsumptionSchemes(facility));
            }

            // Merges in the same way as the length overload: first occurrence kept, facility order
            // preserved.
            return quantityConsumptionSchemes.Distinct().ToList();
        }

        /// <summary>
        /// Get cost rounding wastage schemes for the given facility
        /// </summary>
        public IEnumerable<CostConsumptionSchemeHandle> GetCostWastageSchemes(Facility facility)
        {
            return MaterialApi.RoundingWastage.GetCostWastageSchemes(facility);
        }

        /// <summary>
        /// Get distinct cost rounding wastage schemes for the given facilities
        /// </summary>
        public IEnumerable<CostConsumptionSchemeHandle> GetCostWastageSchemes(List<Facility> facilities)
        {
            List<CostConsumptionSchemeHandle> costConsumptionSchemes = [];

            foreach (Facility facility in facilities)
            {
                costConsumptionSchemes.AddRange(MaterialApi.RoundingWastage.GetCostWastageSchemes(facility));
            }

            // Merges in the same way as the length and quantity overloads.
            return costConsumptionSchemes.Distinct().ToList();
        }

        /// <summary>
        /// Refreshes the given rounding wastage scheme list with items from the api
        /// </summary>
        public void RefreshRoundingWastageSchemes(Guid? selectedRoundingWastageId, IRoundingAndWastageSchemeAware roundingAndWastageSchemeAware, Facility facility, ObservableCollection<IdValuePair> roundingWastageSchemes, SchemeType roundingWastageSchemeType)
        {
            // When either argument is null, nothing changes: the selection and the collection are
            // left as they were.
            if (roundingAndWastageSchemeAware == null || facility == null)
            {
                return;
            }

            // get the latest material costing configuration block for the facility
            Guid configurationBlocksId = ConfigurationBlockManagerBC.GetNearestConfigurationBlock(facility, ConfigurationBlockTypeIds.Costing).Id;

            IEnumerable<IdValuePair> schemeItems = GetRoundingWastageSchemeIdValuePairs(roundingWastageSchemeType, configurationBlocksId);
            // A selection that is no longer offered is cleared, and only the property matching the
            // scheme type is reset. Other SchemeType values, or a null selection, clear nothing.
            if (selectedRoundingWastageId != null && !schemeItems.Any(g => g.Id == selectedRoundingWastageId.Value))
            {
                switch (roundingWastageSchemeType)
                {
                    case SchemeType.QuantityWastage:
                        roundingAndWastageSchemeAware.QuantityRoundingWastageSchemeId = null;
                        break;
                    case SchemeType.LengthWastage:
                        roundingAndWastageSchemeAware.LengthRoundingWastageSchemeId = null;
                        break;
                    case SchemeType.CostWastage:
                        roundingAndWastageSchemeAware.CostWastageSchemeId = null;
                        break;
                }
            }

            if (roundingWastageSchemes != null)
            {
                // The collection is refreshed after any clearing, in the caller's existing
                // instance, because the method returns nothing.
                CollectionWithAdditionalItemHelper.RefreshCollection(schemeItems, roundingWastageSchemes);
            }
        }

        /// <summary>
        /// Interacts with Rounding And Wastage Scheme Api and returns the item collection.
        /// </summary>
        private IEnumerable<IdValuePair> GetRoundingWastageSchemeIdValuePairs(SchemeType roundingWastageSchemeType, Guid blocksId)
        {
            // Looks schemes up by configuration block id, which RefreshRoundingWastageSchemes
            // resolves from the facility.
            return MaterialApi.RoundingWastage.GetRoundingWastageSchemeModels(blocksId, roundingWastageSchemeType);
        }
    }
}
