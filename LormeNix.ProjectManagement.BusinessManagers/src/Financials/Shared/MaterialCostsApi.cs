using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The material costs of the materials library: hands each call on to part 159's costs API
    /// (<see cref="MaterialApi.Costs"/>).
    /// </summary>
    public class MaterialCostsApi : IMaterialCostsApi
    {
        private static CostsAPI Costs => MaterialApi.Costs;

        public bool IsStockLengthMaterial(IMaterialModel material)
        {
            return Costs.IsStockLengthMaterial(material);
        }

        public IEnumerable<LengthCostHandle> GetMaterialLengthCosts(CostCategoryHandle costCategory, MaterialHandle material, DateTime? effectiveDate = null, bool checkingForCost = true, bool checkingForStock = false)
        {
            return Costs.GetMaterialLengthCosts(costCategory, material, effectiveDate, checkingForCost, checkingForStock);
        }

        public LengthCostHandle GetMaterialLengthCost(IEnumerable<LengthCostHandle> lengthCosts, MaterialCostParams costParams = null)
        {
            return Costs.GetMaterialLengthCost(lengthCosts, costParams);
        }

        public float GetMaterialStockLength(IMaterialModel material, float realLength, StockLengthUsageTypes usage, bool checkCost, IMaterialCostCategoryModel costCategory, bool checkInventory)
        {
            return Costs.GetMaterialStockLength(material, realLength, usage, checkCost, costCategory?.MaterialCostCatagoryModel, checkInventory);
        }

        public IEnumerable<MaterialCostSchemeHandle> GetMaterialCostSchemes(IOrganization organization, bool onlyMaterialCostCategorySchemes)
        {
            return Costs.GetMaterialCostSchemes(organization, onlyMaterialCostCategorySchemes);
        }

        public MaterialCostSchemeHandle GetDefaultMaterialCostScheme(IOrganization organization)
        {
            return Costs.GetDefaultMaterialCostScheme(organization);
        }

        /// <summary>
        /// The effective dates of the cost categories that the scheme prices with: its own and those
        /// of its component and material category rules, each date once.
        /// </summary>
        public IEnumerable<DateTime> GetEffectiveDatesByMaterialCostSchemeId(Guid materialCostSchemeId)
        {
            MaterialCostSchemeHandle scheme = Costs.GetMaterialCostScheme(materialCostSchemeId);
            if (scheme == null)
            {
                return Enumerable.Empty<DateTime>();
            }

            var costCategoryIds = new List<Guid> { scheme.MaterialCostCategoryId };
            costCategoryIds.AddRange(scheme.MaterialCostComponentRuleCollection?.Select(rule => rule.MaterialCostCategoryId) ?? Enumerable.Empty<Guid>());
            costCategoryIds.AddRange(scheme.MaterialCostMaterialCategoryRuleCollection?.Select(rule => rule.MaterialCostCategoryId) ?? Enumerable.Empty<Guid>());

            return costCategoryIds.Where(id => id != Guid.Empty).Distinct()
                .SelectMany(id => Costs.GetEffectiveDates(id))
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// The material cost category with the id; null when the library has none.
        /// </summary>
        public IMaterialCostCategoryModel GetMaterialCostCategory(Guid materialCostCategoryId)
        {
            MaterialCostCategoryModel model = Costs.GetMaterialCostCategory(materialCostCategoryId);
            return model == null ? null : new MaterialCostCategoryModelAdapter(model);
        }

        public MaterialCostSchemeHandle GetMaterialCostScheme(Guid materialCostSchemeId)
        {
            return Costs.GetMaterialCostScheme(materialCostSchemeId);
        }

        /// <summary>
        /// The category's costs at the effective date nearest the date given, for lookups by material.
        /// </summary>
        public CostsAPI.MaterialCostLookup CreateMaterialCostLookup(IMaterialCostCategoryModel materialCostCategory, DateTime effectiveDate)
        {
            return new CostsAPI.MaterialCostLookup(materialCostCategory?.MaterialCostCatagoryModel, effectiveDate);
        }

        /// <summary>
        /// The category's costs (the default category's when none is given) at the effective date
        /// on or before the date given.
        /// </summary>
        public IEnumerable<LormeNix.MaterialManagement.BusinessModel.Ex.MaterialCost> GetMaterialCosts(IMaterialCostCategoryModel materialCostCategory, DateTime effectiveDate, bool checkingForCost, bool checkingForStock, bool checkingForInventory)
        {
            return Costs.GetMaterialCosts(materialCostCategory?.MaterialCostCatagoryModel, effectiveDate, checkingForCost, checkingForStock, checkingForInventory);
        }

        /// <summary>
        /// The quantity of a product split into its bulk-pack products.
        /// </summary>
        public IEnumerable<AggregateCostInfo> AggregateMaterialQuantity(MaterialModel material, int materialQuantity, IMaterialCostCategoryModel materialCostCategory)
        {
            return Costs.AggregateMaterialQuantity(material, materialQuantity, materialCostCategory?.MaterialCostCatagoryModel);
        }
    }
}
