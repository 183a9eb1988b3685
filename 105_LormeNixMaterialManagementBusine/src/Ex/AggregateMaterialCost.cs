using System.Data.SqlTypes;

using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

using MaterialCostEntity = LormeNix.MaterialManagement.BusinessEntities.MaterialCost;
using NonStockLengthCostEntity = LormeNix.MaterialManagement.BusinessEntities.NonStockLengthMaterialCost;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;

namespace LormeNix.MaterialManagement.BusinessModel.Ex
{
	/// <summary>
	/// This class represents a running cost for a material in model space.
	/// </summary>
	public class AggregateMaterialCost : MaterialCost
	{
		/// <summary>
		/// When true, the next read of Handle looks the handle up again from the parent date and
		/// reloads Cost and Price from it.
		/// </summary>
		private bool _refreshHandle;
		private NonStockLengthCostEntity _entity;
		private ProductCostHandle _handle;
		private IMaterialModel _material;

		/// <summary>
		/// Gets if the object is valid in the data model.
		/// </summary>
		public override bool IsValid
		{
			get { return (Handle != null); }
		}

		/// <summary>
		/// Gets the entity object.
		/// </summary>
		public override MaterialCostEntity Entity
		{
			get
			{
				// The entity is built once from the handle and cached; it stays null while no
				// handle can be found.
				if (_entity == null)
				{
					if (!IsValid)
					{
						return null;
					}

					var materialKey = Key.MaterialKey;
					var effectiveId = Key.EffectiveDateKey.EntityID;

					_entity = new NonStockLengthCostEntity(_handle.Id, CostingMethods.Aggregate | CostingMethods.Quantity, _handle.Cost,
						_handle.Price, _handle.IsUsedForCosting, _handle.IsStocked,
						materialKey.EntityID, effectiveId, (LormeNix.MaterialManagement.BusinessEntities.CostingUnitBaseType)_handle.UnitBaseType, _handle.Timestamp);
					_entity.CostEffectiveDate = Parent.Entity;

                    // The aggregate entity comes from the aggregate material cache, keyed by
                    // material id alone.
                    var model = Parent.Parent.Parent.Parent as DataModel;
                    _entity.Material = model.AggregateMaterialCache[materialKey.EntityID].Entity;
				}

				return _entity;
			}
		}

		private ProductCostHandle Handle
		{
			get
			{
				// The flag is cleared before the lookup, so a failed lookup is not retried until
				// Clear sets it again.
				if (_refreshHandle)
				{
					_refreshHandle = false;

					if (!Parent.IsValid)
					{
						return null;
					}

					// Cost and Price are copied from the handle only when a handle is found;
					// otherwise the earlier values stay.
					_handle = Parent.Handle.ProductCostCollection[Key.MaterialKey];
					if (_handle != null)
					{
						Cost = _handle.Cost;
						Price = _handle.Price;
					}
				}

				return _handle;
			}
		}

		/// <summary>
		/// Gets the related material.
		/// </summary>
		public override IMaterialModel Material
		{
			get
			{
				if (_material == null)
				{
					// The aggregate cache is keyed by category and material id, so the key is
					// rebuilt from the cost's material key.
					var aggregateKey = new AggregateProductKey(Key.MaterialKey.MaterialCategoryKey, Key.MaterialKey.EntityID);
					_material = Parent.Parent.Parent.Parent.AggregateMaterialCache[aggregateKey];
				}

				return _material;
			}
		}

		/// <summary>
		/// Gets if cost is normal.
		/// </summary>
		public override bool IsNormal
		{
			get { return false; }
		}

		/// <summary>
		/// Gets if cost is a stock length.
		/// </summary>
		public override bool IsStockLength
		{
			get { return false; }
		}

		/// <summary>
		/// Gets if cost is an aggregate.
		/// </summary>
		public override bool IsAggregate
		{
			get { return true; }
		}

		/// <summary>
		/// Gets if the material is stocked.
		/// </summary>
		public override bool IsStocked
		{
			// This reads through the handle and reports false when no handle can be found.
			get { return IsValid && _handle.IsStocked; }
		}

		/// <summary>
		/// Gets if the cost is used for costing.
		/// </summary>
		public override bool IsUsedForCosting
		{
			get { return IsValid && _handle.IsUsedForCosting; }
		}

		/// <summary>
		/// Loads lazily: the handle is looked up on the first read of Handle.
		/// </summary>
		internal AggregateMaterialCost(MaterialCostKey key, CostEffectiveDateModel parent)
			: base(key, parent)
		{
			_entity = null;
			_handle = null;
			_refreshHandle = true;
		}

		internal AggregateMaterialCost(NonStockLengthCostEntity entity, ProductCostHandle handle, CostEffectiveDateModel parent)
			: base(ToKey(entity.Id, entity.MaterialId, entity.Material.MaterialCategoriesId,
						(LormeNix.Materials.Common.CostingUnitBaseType)entity.BasedUnitsType, CostingMethod.Aggregate, parent.Key), parent)
		{
			_entity = entity;
			_handle = handle;
			Cost = _handle.Cost;
			Price = _handle.Price;
			_refreshHandle = false;
		}

		internal AggregateMaterialCost(ProductCostHandle handle, CostEffectiveDateModel parent)
			: base(ToKey(handle.Id, handle.MaterialID, handle.MaterialCategoryID, handle.UnitBaseType,
						handle.CostingMethod, parent.Key), parent)
		{
			_entity = null;
			_handle = handle;
			Cost = _handle.Cost;
			Price = _handle.Price;
			_refreshHandle = false;
		}

		//Adding a new result material, so no id yet
		/// <summary>
		/// Creates a new instance of the AggregateMaterialCost class.
		/// </summary>
		public AggregateMaterialCost(AggregateMaterialModel material, UnitBaseHandle basedUnit)
			: base(material, basedUnit, CostingMethod.Aggregate)
		{
			_material = material;
			_entity = null;
			_handle = null;
			_refreshHandle = false;
		}

		/// <summary>
		/// Copying reuses the target date's existing product cost for the material, or adds a new
		/// one under the material's category.
		/// </summary>
		private AggregateMaterialCost(AggregateMaterialCost materialCost, CostEffectiveDateModel effectiveDate)
			: base(materialCost, effectiveDate)
		{
			_material = materialCost.Material;
			_entity = null;

			var materialKey = _material.MaterialKey;
			_handle = effectiveDate.Handle.ProductCostCollection.Find(materialKey);
			if (_handle == null)
			{
				_handle = new ProductCostHandle(materialKey.MaterialCategoryKey, materialKey.EntityID,
					CostingMethod.Aggregate, materialCost.CostingBasedUnit);
				effectiveDate.Handle.ProductCostCollection[materialKey.MaterialCategoryKey].Add(_handle);
			}

			_refreshHandle = false;
		}

		/// <summary>
		/// Clears associations to cost effective date.
		/// </summary>
		public override void Clear()
		{
			// The material is also dropped here, so the next read of Material goes back to the
			// aggregate cache.
			_material = null;
			_entity = null;
			_handle = null;
			_refreshHandle = true;
		}

		/// <summary>
		/// Creates a duplicate of the cost.
		/// </summary>
		public override MaterialCost CopyTo(CostEffectiveDateModel effectiveDate)
		{
			return new AggregateMaterialCost(this, effectiveDate);
		}

		/// <summary>
		/// Updates cost with values from the given cost.
		/// </summary>
		protected override void UpdateInternal(MaterialCostEntity materialCost)
		{
			var costEntity = materialCost as NonStockLengthCostEntity;
			// An entity of another cost type is ignored.
			if (costEntity == null)
			{
				return;
			}

			_entity = costEntity;

			// The entity is kept even when there is no handle, but the handle values change only
			// when one exists.
			if (IsValid)
			{
				_handle.Cost = costEntity.Cost;
				_handle.Price = costEntity.Price;
				_handle.UnitBaseType = (LormeNix.Materials.Common.CostingUnitBaseType)costEntity.BasedUnitsType;
				_handle.IsStocked = costEntity.IsStocked;
				_handle.IsUsedForCosting = costEntity.IsUsedForCosting;
			}
		}

		/// <summary>
		/// Updates the cost based on a unit of measure change.
		/// </summary>
		protected override void UpdateInternal(float cost, float price, bool isStocked, bool isUsedForCosting, CostingUnitBaseType unitBaseType)
		{
			// There is no handle check here, so this throws when the cost has no handle.
			_handle.Cost = cost;
			_handle.Price = price;
			_handle.UnitBaseType = unitBaseType;
			_handle.IsStocked = isStocked;
			_handle.IsUsedForCosting = isUsedForCosting;
		}
	}
}
