using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The material costs that the admin and projects screens (parts 135, 182) price with: stock
    /// lengths, length costs and cost schemes.
    /// </summary>
    public interface IMaterialCostsApi
    {
        bool IsStockLengthMaterial(IMaterialModel material);

        IEnumerable<LengthCostHandle> GetMaterialLengthCosts(CostCategoryHandle costCategory, MaterialHandle material, DateTime? effectiveDate = null, bool checkingForCost = true, bool checkingForStock = false);

        LengthCostHandle GetMaterialLengthCost(IEnumerable<LengthCostHandle> lengthCosts, MaterialCostParams costParams = null);

        float GetMaterialStockLength(IMaterialModel material, float realLength, StockLengthUsageTypes usage, bool checkCost, IMaterialCostCategoryModel costCategory, bool checkInventory);

        IEnumerable<MaterialCostSchemeHandle> GetMaterialCostSchemes(IOrganization organization, bool onlyMaterialCostCategorySchemes);

        MaterialCostSchemeHandle GetDefaultMaterialCostScheme(IOrganization organization);

        IEnumerable<DateTime> GetEffectiveDatesByMaterialCostSchemeId(Guid materialCostSchemeId);

        // The members the projects screens call (part 182).
        IMaterialCostCategoryModel GetMaterialCostCategory(Guid materialCostCategoryId);

        MaterialCostSchemeHandle GetMaterialCostScheme(Guid materialCostSchemeId);

        CostsAPI.MaterialCostLookup CreateMaterialCostLookup(IMaterialCostCategoryModel materialCostCategory, DateTime effectiveDate);

        IEnumerable<LormeNix.MaterialManagement.BusinessModel.Ex.MaterialCost> GetMaterialCosts(IMaterialCostCategoryModel materialCostCategory, DateTime effectiveDate, bool checkingForCost, bool checkingForStock, bool checkingForInventory);

        IEnumerable<AggregateCostInfo> AggregateMaterialQuantity(MaterialModel material, int materialQuantity, IMaterialCostCategoryModel materialCostCategory);
    }
}
