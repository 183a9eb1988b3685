/*
 * Prices a material piece for a job through the materials API, choosing a cost category and
 * effective date per material category. GetMaterialCost is the entry point: it builds a piece
 * description, asks the API for its cost using the pair found by TryGetCosting, and turns a
 * missing or -1 result into zero. When cost categories are in use, the pair for each material
 * category is worked out once and then reused from a cache for the life of the service.
 */
using System;
using System.Collections.Generic;
using LormeNix.EntityTypes;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Integration.Nimbus.Services
{
  public class CostingService : ICostingService
  {
    private readonly IJob _job;
    private readonly CostCategoryHandle _defaultCostCategory;
    /// <summary>
    /// Filled lazily by TryGetCosting, only while cost categories are switched on, and never
    /// cleared, so a cached pair outlives later changes to the job's costing settings.
    /// </summary>
    private Dictionary<MaterialCategory, (CostCategoryHandle, EffectiveDateHandle)> _costCategoriesByType = new Dictionary<MaterialCategory, (CostCategoryHandle, EffectiveDateHandle)>();

    public CostingService(IJob job)
    {
      _job = job;
      _defaultCostCategory = MaterialApi.Costs.GetDefaultMaterialCostCategory(_job.FacilityAccessor.Organization);
    }

    private (CostCategoryHandle, EffectiveDateHandle) TryGetCosting(MaterialCategory materialCategory)
    {
      // With cost categories off, every material category gets the organisation default and no
      // date, and nothing is cached.
      if (!_job.JobCoster.DisplayCostingProperties.ContainedProperties.UseCostCategories)
        return (_defaultCostCategory, null);

      if (!_costCategoriesByType.TryGetValue(materialCategory, out var costing))
      {
        var edition = _job.JobCoster.DisplayCostingProperties.ContainedProperties.GetEdition(materialCategory);
        CostCategoryHandle costCategory = null;
        var effectiveDate = edition?.CostEffectiveDate;
        // The category ID is only looked up when the edition has an effective date; a missing
        // edition or date leaves the default category with a null date.
        if (effectiveDate != null)
        {
          var category = DataMap.GetCostCategories(_job.FacilityAccessor).Find(edition.CostCategoryID);
          if (category != null)
            costCategory = MaterialApi.Costs.GetCostCategory(category.ID);
        }

        // A category ID not found in the facility's list also falls back to the default, while any
        // effective date found is kept.
        costing = (costCategory ?? _defaultCostCategory, effectiveDate);
        _costCategoriesByType.Add(materialCategory, costing);
      }
      return costing;
    }

    public decimal GetMaterialCost(MaterialCategory materialCategory, MaterialKey piece, float length = 0f, float width = 0f, float depth = 0f, CostConsumptionProductType costWastageProductType = CostConsumptionProductType.Other, StockLengthUsageTypes usage = default)
    {
      // A null piece costs 0 without touching the API or the cache.
      if (piece == null)
        return 0.0m;

      float cost = GetMaterialPieceCostFromMaterialsApi(materialCategory, piece, length, width, depth, costWastageProductType, usage)?.Cost ?? 0f;
      // The API's -1 result is treated like no cost, so callers see 0 instead of a negative price.
      if (cost == -1f)
        cost = 0f;

      return Convert.ToDecimal(cost);
    }

    private MaterialPieceCost GetMaterialPieceCostFromMaterialsApi(MaterialCategory materialCategory, MaterialKey piece, float length, float width, float depth, CostConsumptionProductType costWastageProductType = CostConsumptionProductType.Other, StockLengthUsageTypes usage = default)
    {
      var costing = TryGetCosting(materialCategory);
      var pieceInfo = new MaterialPieceInfo(MaterialApi.Definitions.FindProductModel(piece), width, depth, length, usage,
        Guid.Empty, Guid.Empty, default(EntityTypeMember), Guid.Empty, piece.MaterialCategoryKey, false, Guid.Empty, costWastageProductType);
      // A null effective date becomes a null date argument.
      return MaterialApi.Costs.GetMaterialPieceCost(pieceInfo, costing.Item1, costing.Item2?.DateTime, false, true, 2);
    }
  }
}
