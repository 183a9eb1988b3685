/*
 * Serves the material costs of one effective date from the data model. The effective date is
 * looked up in the model's cache on every access. Costs queries afresh each time, while the
 * indexer keeps one list per material id after its first lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.MaterialManagement.BusinessModel.Ex
{
	using Materials.Common;

	public class MaterialCostMap
	{
		#region Private Variables

		private readonly DataModel _dataModel;

		private readonly object _lockObject =  new object();

		/// <summary>
		/// Filled by the indexer and never emptied, so a material's list stays the same even if the
		/// cost cache changes later.
		/// </summary>
		private Dictionary<Guid, List<MaterialCost>> _lookupByMaterial;

		private readonly EffectiveDateKey _effectiveDateKey;

		#endregion

		#region Public Methods Properties

		public CostEffectiveDateModel EffectiveDate
		{
			get { return _dataModel.CostEffectiveDateCache[_effectiveDateKey]; }
		}

		public IEnumerable<MaterialCost> Costs
		{
			get
			{
				var effectiveDate = _dataModel.CostEffectiveDateCache[_effectiveDateKey];
				return _dataModel.MaterialCostCache.GetMaterialCosts(effectiveDate);
			}
		}

		public IEnumerable<MaterialCost> this[Guid materialId]
		{
			get
			{
				List <MaterialCost> materialCosts;
				// Lookup and insert share one lock, so two threads asking for the same new id
				// cannot both call Add, which throws on a duplicate key.
				lock (_lockObject)
				{
					if (!_lookupByMaterial.TryGetValue(materialId, out materialCosts))
					{
						var effectiveDate = _dataModel.CostEffectiveDateCache[_effectiveDateKey];
						materialCosts = _dataModel.MaterialCostCache.GetMaterialCosts(effectiveDate, materialId).ToList();
						_lookupByMaterial.Add(materialId, materialCosts);
					}
				}

				return materialCosts;
			}
		}

		#endregion

		#region Constructors

		public MaterialCostMap(EffectiveDateKey effectiveDateKey, DataModel dataModel)
		{
			_effectiveDateKey = effectiveDateKey;
			_dataModel = dataModel;
			_lookupByMaterial = new Dictionary<Guid, List<MaterialCost>>();
		}

		#endregion
	}
}
