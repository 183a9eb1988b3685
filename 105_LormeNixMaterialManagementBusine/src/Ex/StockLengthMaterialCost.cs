using System.Data.SqlTypes;

using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

using MaterialCostEntity = LormeNix.MaterialManagement.BusinessEntities.MaterialCost;
using StockLengthCostEntity = LormeNix.MaterialManagement.BusinessEntities.StockLengthMaterialCost;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;

namespace LormeNix.MaterialManagement.BusinessModel.Ex
{
	/// <summary>
	/// This class represents a running cost for a material in model space.
	/// </summary>
	public class StockLengthMaterialCost : MaterialCost
	{
		private bool _refreshHandle;
		private float _stockLength;
		private StockLengthUsageTypes _lengthUsage;
		private StockLengthCostEntity _entity;
		/// <summary>
		/// This is the per-length cost; _productCostHandle is the material's product cost that
		/// holds the collection of length costs.
		/// </summary>
		private LengthCostHandle _handle;
		private ProductCostHandle _productCostHandle;
		private IMaterialModel _material;

		/// <summary>
		/// Gets if the object is valid in the data model.
		/// </summary>
		public override bool IsValid
		{
			get { return (Handle != null); }
		}

		/// <summary>
		/// Gets the stock length.
		/// </summary>
		public float StockLength
		{
			get { return _stockLength; }
			set { _stockLength = value; }
		}

		/// <summary>
		/// Gets and sets the stock length usage.
		/// </summary>
		public StockLengthUsageTypes StockLengthUsage
		{
			get { return _lengthUsage; }
			set { _lengthUsage = value; }
		}

		/// <summary>
		/// Gets and sets the stock length usage.
		/// </summary>
		public Usage LengthUsage
		{
			// Both properties share one field through a plain cast, so the two enums must keep
			// matching values.
			get { return (Usage)_lengthUsage; }
			set { _lengthUsage = (StockLengthUsageTypes)value; }
		}

		/// <summary>
		/// Gets the entity object.
		/// </summary>
		public override MaterialCostEntity Entity
		{
			get
			{
				if (_entity == null)
				{
					if (!IsValid)
					{
						return null;
					}

					var materialId = Key.MaterialKey.EntityID;
					var effectiveId = Key.EffectiveDateKey.EntityID;

					_entity = new StockLengthCostEntity(_handle.Id, _handle.StockLength, _handle.IsUsedForCosting,
						_handle.IsStocked, _handle.Usage, _handle.LengthInfo, _handle.Cost, _handle.Price,
						materialId, effectiveId, (LormeNix.MaterialManagement.BusinessEntities.CostingUnitBaseType)_handle.UnitBaseType, _handle.Timestamp);
					_entity.CostEffectiveDate = Parent.Entity;
                    _entity.Material = Parent.Parent.Parent.Parent.MaterialCache[Key.MaterialKey].Entity;
                }

				return _entity;
			}
		}

		private LengthCostHandle Handle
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

					// The length cost is found by this cost's Id inside the material's product
					// cost.
					if (_productCostHandle == null)
					{
						_productCostHandle = Parent.Handle.ProductCostCollection[Key.MaterialKey];
					}
					_handle = _productCostHandle?.LengthCostCollection.Find(Id);
					if (_handle != null)
					{
						Cost = _handle.Cost;
						Price = _handle.Price;
					}
				}

				return _handle;
			}
		}

		private ProductCostHandle ProductCostHandle
		{
			get
			{
				// Reading IsValid looks the handle up, which also finds the product cost when a
				// lookup is due.
				if (_productCostHandle == null)
				{
					if (!IsValid)
					{
						return null;
					}

					_productCostHandle = Parent.Handle.ProductCostCollection[Key.MaterialKey];
				}

				return _productCostHandle;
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
			get { return false; }
		}

		/// <summary>
		/// Gets if cost is a stock length.
		/// </summary>
		public override bool IsStockLength
		{
			get { return true; }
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
			get { return (IsValid ? _handle.IsStocked : false); }
		}

		/// <summary>
		/// Gets if the cost is used for costing.
		/// </summary>
		public override bool IsUsedForCosting
		{
			get { return (IsValid ? _handle.IsUsedForCosting : false); }
		}

		/// <summary>
		/// Gets if the stock length is a special overlength.
		/// </summary>
		public bool IsOverLength
		{
			// With no handle, the special length is read from the flag value held in _stockLength.
			get { return (IsValid ? _handle.IsOverLength : _stockLength == LengthCostHandle.OverLengthFlag); }
		}

		/// <summary>
		/// Gets if the stock length is a special random length.
		/// </summary>
		public bool IsRandomLength
		{
			get { return (IsValid ? _handle.IsRandomLength : _stockLength == LengthCostHandle.RandomLengthFlag); }
		}

		internal StockLengthMaterialCost(MaterialCostKey key, CostEffectiveDateModel parent)
			: base(key, parent)
		{
			_stockLength = 0.0f;
			_lengthUsage = StockLengthUsageTypes.None;

			_entity = null;
			_handle = null;
			_refreshHandle = true;
		}

		internal StockLengthMaterialCost(StockLengthCostEntity entity, LengthCostHandle handle, CostEffectiveDateModel parent)
			: base(ToKey(entity.Id, entity.MaterialId, entity.Material.MaterialCategoriesId,
						(LormeNix.Materials.Common.CostingUnitBaseType)entity.BasedUnitsType, CostingMethod.StockLength, parent.Key), parent)
		{
			_stockLength = entity.StockLength;
			_lengthUsage = entity.StockLengthUsage;

			_entity = entity;
			_handle = handle;
			Cost = _handle.Cost;
			Price = _handle.Price;
			_refreshHandle = false;
		}

		/// <summary>
		/// The material ids come from the owning product cost, because the length handle does not
		/// hold them.
		/// </summary>
		internal StockLengthMaterialCost(LengthCostHandle handle, ProductCostHandle productCostHandle, CostEffectiveDateModel parent)
			: base(ToKey(handle.Id, productCostHandle.MaterialID, productCostHandle.MaterialCategoryID, handle.UnitBaseType,
						CostingMethod.StockLength, parent.Key), parent)
		{
			_stockLength = handle.StockLength;
			_lengthUsage = handle.Usage;

			_entity = null;
			_handle = handle;
			Cost = _handle.Cost;
			Price = _handle.Price;
			_refreshHandle = false;
		}

		//Adding a new result material, so no id yet
		/// <summary>
		/// Creates a new instance of the StockLengthMaterialCost class.
		/// </summary>
		public StockLengthMaterialCost(IMaterialModel material, UnitBaseHandle basedUnit)
			: base(material, basedUnit, CostingMethod.StockLength)
		{
			_material = material;
			_stockLength = 0.0f;
			_lengthUsage = StockLengthUsageTypes.None;

			_entity = null;
			_handle = null;
			_refreshHandle = false;
		}

		/// <summary>
		/// A copy always adds a new length cost with the same length and usage to the target date's
		/// product cost for the material.
		/// </summary>
		private StockLengthMaterialCost(StockLengthMaterialCost materialCost, CostEffectiveDateModel effectiveDate)
			: base(materialCost, effectiveDate)
		{
			_material = materialCost.Material;
			_stockLength = materialCost._stockLength;
			_lengthUsage = materialCost._lengthUsage;

			_entity = null;
			// The new length handle takes no cost or price from the source here; those values come
			// only through the base copy.
			_handle = new LengthCostHandle(_stockLength, _lengthUsage, materialCost.CostingBasedUnit, true);

			var materialKey = _material.MaterialKey;
			_productCostHandle = effectiveDate.Handle.ProductCostCollection.Find(materialKey);
			if (_productCostHandle == null)
			{
				_productCostHandle = new ProductCostHandle(materialKey.MaterialCategoryKey, materialKey.EntityID,
					CostingMethod.StockLength, materialCost.CostingBasedUnit);
				effectiveDate.Handle.ProductCostCollection[materialKey.MaterialCategoryKey].Add(_productCostHandle);
			}
			_productCostHandle.LengthCostCollection.AddCost(_handle);

			_refreshHandle = false;
		}

		/// <summary>
		/// Clears associations to cost effective date.
		/// </summary>
		public override void Clear()
		{
			_entity = null;
			_handle = null;
			_refreshHandle = true;
		}

		/// <summary>
		/// Creates a duplicate of the cost.
		/// </summary>
		public override MaterialCost CopyTo(CostEffectiveDateModel effectiveDate)
		{
			return new StockLengthMaterialCost(this, effectiveDate);
		}

		/// <summary>
		/// Updates cost with values from the given cost.
		/// </summary>
		protected override void UpdateInternal(MaterialCostEntity materialCost)
		{
			var costEntity = materialCost as StockLengthCostEntity;
			if (costEntity == null)
			{
				return;
			}

			_entity = costEntity;

			if (IsValid)
			{
				_handle.Cost = costEntity.Cost;
				_handle.Price = costEntity.Price;
				_handle.UnitBaseType = (LormeNix.Materials.Common.CostingUnitBaseType)costEntity.BasedUnitsType;
				_handle.IsStocked = costEntity.IsStocked;
				_handle.IsUsedForCosting = costEntity.IsUsedForCosting;
				// Only entity updates carry the cycle flag and the usage; the unit-change overload
				// leaves them as they are.
				_handle.IsCycleToNextMaterial = costEntity.IsCycleToNextMaterial;
				_handle.Usage = costEntity.StockLengthUsage;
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
