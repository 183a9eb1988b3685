/*
 * Resolves the facility's first material cost category once at construction and uses it to ask the
 * costing API for the cost length of a material at a given overall length.
 */
using System;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.ComponentCosting.Interfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Integration.Nimbus.Export.Utilities
{
    internal class StockLengthProvider : IStockLengthProvider
    {
        private readonly IComponentMaterialCostingAPI _materialCostingAPI = ComponentMaterialCostingAPIFactory.CreateComponentMaterialCostingAPI();
        private CostCategoryHandle _materialCostCategory;

        public StockLengthProvider(Guid facilityID)
        {
            // First() throws if the facility has no material cost categories, so construction
            // fails in that case.
            var materialCostCategoryID = _materialCostingAPI.GetMaterialCostCategories(facilityID).First().Id;
            _materialCostCategory = MaterialApi.Instance.GetMaterialCostCategory(materialCostCategoryID);
        }

        public decimal GetStockLengthForPiece(IMaterial material, decimal overallLength)
        {
            // The length goes to the API as a float and comes back as a decimal, with the default
            // usage type always passed.
            return Convert.ToDecimal(_materialCostingAPI.GetCostLengthForMember(
                _materialCostCategory, default(StockLengthUsageTypes), material.MaterialKey, Convert.ToSingle(overallLength), false, null));
        }
    }
}
