/*
 * Material costing lookups for one facility or a list of facilities: standard item lists, material
 * cost schemes and their effective dates, and length, quantity and cost rounding-wastage schemes,
 * each returned as scheme handles. GetStockLengthWithWastage computes a float stock length from an
 * actual length, using the category, material, cost category and rounding options.
 * RefreshRoundingWastageSchemes refills a caller-owned ObservableCollection for one scheme type,
 * given the currently selected scheme id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Admin.UI.Services
{
    public interface IMaterialService
    {
        float GetStockLengthWithWastage(
            DisplayCategoryModel category,
            MaterialModel materialModel,
            float actualLength,
            IMaterialCostCategoryModel selectedMaterialMaterialCostCategory,
            bool isRoundedToStockLength, 
            Guid? lengthRoundingWastageSchemeId, 
            bool isAlternateLengthCosting,
            bool hasStockLengthInformation
        );

        List<FacilityItemList> GetStandardItemLists(Facility facility);
        /// <summary>
        /// onlyMaterialCostCategorySchemes defaults to false only in this single-facility overload;
        /// the list overload requires it.
        /// </summary>
        IEnumerable<MaterialCostSchemeHandle> GetMaterialCostSchemes(Facility facility, bool onlyMaterialCostCategorySchemes = false);
        IEnumerable<MaterialCostSchemeHandle> GetMaterialCostSchemes(List<Facility> facilities, bool onlyMaterialCostCategorySchemes);

        /// <summary>
        /// Effective dates come back as strings, not DateTime values.
        /// </summary>
        List<string> GetMaterialCostEffectiveDates(MaterialCostSchemeHandle materialCostScheme);

        IEnumerable<LengthConsumptionSchemeHandle> GetLengthRoundingWastageSchemes(Facility facility);

        IEnumerable<LengthConsumptionSchemeHandle> GetLengthRoundingWastageSchemes(List<Facility> facilities);

        IEnumerable<QuantityConsumptionSchemeHandle> GetQuantityRoundingWastageSchemes(Facility facility);

        IEnumerable<QuantityConsumptionSchemeHandle> GetQuantityRoundingWastageSchemes(List<Facility> facilities);

        IEnumerable<CostConsumptionSchemeHandle> GetCostWastageSchemes(Facility facility);

        IEnumerable<CostConsumptionSchemeHandle> GetCostWastageSchemes(List<Facility> facilities);

        void RefreshRoundingWastageSchemes(Guid? selectedRoundingWastageId, IRoundingAndWastageSchemeAware roundingAndWastageSchemeAware, Facility facility,
            ObservableCollection<IdValuePair> roundingWastageSchemes, SchemeType roundingWastageSchemeType);
    }
}
