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
	public class NonStockLengthMaterialCost : MaterialCost
	{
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

					_entity = new NonStockLengthCostEntity(_handle.Id, CostingMethods.Quantity, _handle.Cost,
						_handle.Price, _handle.IsUsedForCosting, _handle.IsStocked,
						materialKey.EntityID, effectiveId, (LormeNix.MaterialManagement.BusinessEntities.CostingUnitBaseType)_handle.UnitBaseType, _handle.Timestamp);
					_entity.CostEffectiveDate = Parent.Entity;

                    // Normal costs take their material entity from the material cache, keyed by
                    // the full material key.
                    var model = Parent.Parent.Parent.Parent as DataModel;
                    _entity.Material = model.MaterialCache[materialKey].Entity;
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
					_material = Parent.Parent.Parent.Parent.MaterialCache[Key.MaterialKey];
				}

				return _material;
			}
		}

		/// <summary>
		/// Gets if cost is normal.
		/// </summary>
		public override bool IsNormal
		{
			get { return true; }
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
			get { return false; }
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

		internal NonStockLengthMaterialCost(MaterialCostKey key, CostEffectiveDateModel parent)
			: base(key, parent)
		{
			_entity = null;
			_handle = null;
			_refreshHandle = true;
		}

		internal NonStockLengthMaterialCost(NonStockLengthCostEntity entity, ProductCostHandle handle, CostEffectiveDateModel parent)
			: base(ToKey(entity.Id, entity.MaterialId, entity.Material.MaterialCategoriesId,
						(LormeNix.Materials.Common.CostingUnitBaseType)entity.BasedUnitsType, CostingMethod.Normal, parent.Key), parent)
		{
			_entity = entity;
			_handle = handle;
			Cost = _handle.Cost;
			Price = _handle.Price;
			_refreshHandle = false;
		}

		internal NonStockLengthMaterialCost(ProductCostHandle handle, CostEffectiveDateModel parent)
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
		/// Creates a new instance of the NonStockLengthMaterialCost class.
		/// </summary>
		public NonStockLengthMaterialCost(IMaterialModel material, UnitBaseHandle basedUnit)
			: base(material, basedUnit, CostingMethod.Normal)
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
		private NonStockLengthMaterialCost(NonStockLengthMaterialCost materialCost, CostEffectiveDateModel effectiveDate)
			: base(materialCost, effectiveDate)
		{
			_material = materialCost.Material;
			_entity = null;

			var materialKey = _material.MaterialKey;
			_handle = effectiveDate.Handle.ProductCostCollection.Find(materialKey);
			if (_handle == null)
			{
				_handle = new ProductCostHandle(materialKey.MaterialCategoryKey, materialKey.EntityID,
					CostingMethod.Normal, materialCost.CostingBasedUnit);
				effectiveDate.Handle.ProductCostCollection[materialKey.MaterialCategoryKey].Add(_handle);
			}

			_refreshHandle = false;
		}

		/// <summary>
		/// Clears associations to cost effective date.
		/// </summary>
		public override void Clear()
		{
			// Unlike the aggregate cost, the cached material is kept here.
			_entity = null;
			_handle = null;
			_refreshHandle = true;
		}

		/// <summary>
		/// Creates a duplicate of the cost.
		/// </summary>
		public override MaterialCost CopyTo(CostEffectiveDateModel effectiveDate)
		{
			return new NonStockLengthMaterialCost(this, effectiveDate);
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
