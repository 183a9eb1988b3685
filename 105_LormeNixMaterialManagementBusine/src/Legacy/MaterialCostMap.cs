/*
 * Serves material costs for one effective date, which is resolved through the data model's
 * CostEffectiveDateCache on every access rather than stored. Costs returns every cost for that
 * date, and the indexer returns the costs for one material. The indexer caches each material's
 * list under a lock, so the first request queries MaterialCostCache and later requests for the
 * same material return the stored list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel.Ex;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessModel.Legacy
{
  public class MaterialCostMap
  {
		readonly DataModel _dataModel;

    readonly object _lockObject = new object();

    /// <summary>
    /// Memo filled only by the indexer and guarded by _lockObject. Entries are never removed or
    /// refreshed, so a material's list stays as it was first read.
    /// </summary>
    Dictionary<System.Guid, List<LormeNix.MaterialManagement.BusinessEntities.MaterialCost>> _lookupByMaterial;
    private readonly EffectiveDateKey _effectiveDateKey;

    public MaterialCostMap(EffectiveDateKey effectiveDateKey, DataModel dataModel)
    {
	    _effectiveDateKey = effectiveDateKey;

	    _dataModel = dataModel;
      _lookupByMaterial = new Dictionary<Guid, List<BusinessEntities.MaterialCost>>();
    }

	  public CostEffectiveDate EffectiveDate
	  {
		  get
		  {
			  // Looked up on each get, so this always reflects the cache's current model for the
			  // key.
			  CostEffectiveDateModel effectiveDateModel = _dataModel.CostEffectiveDateCache[_effectiveDateKey];

        return effectiveDateModel.Entity;
		  }
	  }

    /// <summary>
    /// Note that this is not handleless. This is so the legacy code behaves as before.
    /// </summary>
    public IEnumerable<BusinessEntities.MaterialCost> Costs
    {
      get
      {
			  CostEffectiveDateModel effectiveDateModel = _dataModel.CostEffectiveDateCache[_effectiveDateKey];

				// Select is deferred, so the projection to entities runs only when the caller
				// enumerates the result.
				return _dataModel.MaterialCostCache.GetMaterialCosts(effectiveDateModel).Select(m => m.Entity);
      }
    }

    public IEnumerable<BusinessEntities.MaterialCost> this[System.Guid materialId]
    {
      get
      {
        List<BusinessEntities.MaterialCost> result;

        // The check-then-Add must be atomic. Two threads missing on the same id would otherwise
        // both call Add, and Dictionary.Add throws on a duplicate key.
        lock (_lockObject)
        {
          if (_lookupByMaterial.TryGetValue(materialId, out result) == false)
          {
            CostEffectiveDateModel effectiveDateModel = _dataModel.CostEffectiveDateCache[_effectiveDateKey];

            // ToList materialises the query so that the stored list is a fixed snapshot and not a
            // re-run query.
            result =  _dataModel.MaterialCostCache
						.GetMaterialCosts(effectiveDateModel, materialId)
						.Select(m => m.Entity)
						.ToList(); ;

              _lookupByMaterial.Add(materialId, result);
          }
        }

        // Every caller asking for this material gets the same list instance.
        return result;
      }
    }
  }
}
