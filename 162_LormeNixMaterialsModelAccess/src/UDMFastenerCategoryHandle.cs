/*
 * Exposes a category of user-defined fastener materials, each with a diameter, a length and a
 * weight. BuildRealPropertyTypes fills three cached property types from a lookup, and
 * ClearRealPropertyCache sets them back to null. The nested presentation items read those cached
 * types from the owning category and convert each fastener's raw values into RealCells once, in
 * their constructors. Because of this, the Create* factory methods near the end need the property
 * types to have been built since the last clear. The value lookups search MaterialCollection by
 * key and answer the three fastener measurements directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class UDMFastenerCategoryHandle : UserDefinedMaterialCategoryHandle
	{
		#region Private Members

		/// <summary>
		/// Set by BuildRealPropertyTypes and nulled by ClearRealPropertyCache. Every nested item
		/// dereferences these three fields when it is constructed.
		/// </summary>
		private DiameterPropertyType _typeDiameter;
		private LengthPropertyType _typeLength;
		private WeightPropertyType _typeWeight;

		#endregion

		#region UDMFastenerCategoryHandle Overrides

		/// <summary>
		/// True only when this category's Id is the predefined fastener category id. Any other Id,
		/// for example a category made through the Guid constructor, counts as not predefined.
		/// </summary>
		public override bool IsPredefined
		{
			get { return (Id == MaterialCategoryKey.UDMFastenerTypeId); }
		}
		public override IEnumerable<MaterialType> MaterialTypes
		{
			get
			{
				yield return MaterialType.FastenerUDM;
			}
		}
		public override ShapeItem ShapeItem
		{
			get { return ShapeItem.Fastener; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Enumeration is lazy. Because Cast is used rather than OfType, an element of
		/// MaterialCollection that is not a UDMFastenerHandle throws InvalidCastException when it
		/// is reached, instead of being skipped.
		/// </summary>
		public IEnumerable<UDMFastenerHandle> Materials
		{
			get { return MaterialCollection.Cast<UDMFastenerHandle>(); }
		}

		#endregion

		#region Construction

		public UDMFastenerCategoryHandle(IUDMFastenerCategoryProvider materialCategoryProvider) : base(materialCategoryProvider) { }
		public UDMFastenerCategoryHandle(Guid id, IEnumerable<Guid> idApplicationMaterialCategoryList)
			: base(id, idApplicationMaterialCategoryList) { }
		public UDMFastenerCategoryHandle(MaterialCategory matCat) : base(matCat) { }

		#endregion

		#region Nested Types

		/// <summary>
		/// The nested item classes all follow one pattern. They convert the handle's diameter,
		/// length and weight through the category's cached property types once, in the constructor,
		/// and return the stored cells after that. If the category's types are later rebuilt, items
		/// that already exist keep their old cells.
		/// </summary>
		private class MaterialDisplayItem : UserDefinedDisplayItem
		{
			private readonly RealCell _diameter;
			private readonly RealCell _length;
			private readonly RealCell _weight;

			public override RealCell Diameter
			{
				get { return _diameter; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell Weight
			{
				get { return _weight; }
			}

			public MaterialDisplayItem(UDMFastenerCategoryHandle matCat, UDMFastenerHandle materialHandle, bool useOriginalName) :
				base(materialHandle, useOriginalName)
			{
				_diameter = matCat._typeDiameter.Convert(materialHandle.Diameter);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_weight = matCat._typeWeight.Convert(materialHandle.Weight);
			}
		}

		private class InventoryItem : UserDefinedInventoryItem
		{
			private readonly RealCell _diameter;
			private readonly RealCell _length;
			private readonly RealCell _weight;

			public override RealCell Diameter
			{
				get { return _diameter; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell Weight
			{
				get { return _weight; }
			}

			public InventoryItem(UDMFastenerCategoryHandle matCat, UDMFastenerHandle materialHandle, bool inInventory) :
				base(materialHandle, inInventory)
			{
				_diameter = matCat._typeDiameter.Convert(materialHandle.Diameter);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_weight = matCat._typeWeight.Convert(materialHandle.Weight);
			}
		}

		private class CostItem : UserDefinedCostItem
		{
			private readonly RealCell _diameter;
			private readonly RealCell _length;
			private readonly RealCell _weight;

			public override RealCell Diameter
			{
				get { return _diameter; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell Weight
			{
				get { return _weight; }
			}

			public CostItem(UDMFastenerCategoryHandle matCat, UDMFastenerHandle materialHandle, ICostInfo costInfo, string tooltip)
					: base(materialHandle, costInfo, tooltip)
			{
				_diameter = matCat._typeDiameter.Convert(materialHandle.Diameter);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_weight = matCat._typeWeight.Convert(materialHandle.Weight);
			}

			/// <summary>
			/// Builds the aggregate copy. It reuses the parent's converted cells instead of
			/// converting again, so it does not touch the category's property-type cache at all.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
				: base(aggregateHandle, parentItem.UserDefinedMaterial, costInfo, tooltip)
			{
				_diameter = parentItem._diameter;
				_length = parentItem._length;
				_weight = parentItem._weight;
			}

			/// <summary>
			/// The aggregate must refer to the same material as this item. For example, an
			/// aggregate whose MaterialId differs from this item's MaterialId throws
			/// ArgumentOutOfRangeException, and nothing is created.
			/// </summary>
			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
			{
				if (aggregateHandle.MaterialId != MaterialId)
				{
					throw new ArgumentOutOfRangeException("Material id mismatch");
				}

				return new CostItem(this, aggregateHandle, costInfo, tooltip);
			}
		}

		private class PartCodeItem : UserDefinedPartCodeItem
		{
			private readonly RealCell _diameter;
			private readonly RealCell _length;
			private readonly RealCell _weight;

			public override RealCell Diameter
			{
				get { return _diameter; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell Weight
			{
				get { return _weight; }
			}

			public PartCodeItem(UDMFastenerCategoryHandle matCat, UDMFastenerHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip) :
				base(materialHandle, partCodeValue, tooltip)
			{
				_diameter = matCat._typeDiameter.Convert(materialHandle.Diameter);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_weight = matCat._typeWeight.Convert(materialHandle.Weight);
			}

			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip) :
				base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
			{
				_diameter = parentItem._diameter;
				_length = parentItem._length;
				_weight = parentItem._weight;
			}

			/// <summary>
			/// Uses the same id check as the cost item. A mismatched MaterialId throws before the
			/// copy constructor runs.
			/// </summary>
			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
			{
				if (aggregateHandle.MaterialId != MaterialId)
				{
					throw new ArgumentOutOfRangeException("Material id mismatch");
				}

				return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
			}
		}

		private class ApplicationItem : UserDefinedApplicationItem
		{
			private readonly RealCell _diameter;
			private readonly RealCell _length;
			private readonly RealCell _weight;

			public override RealCell Diameter
			{
				get { return _diameter; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell Weight
			{
				get { return _weight; }
			}

			public ApplicationItem(UDMFastenerCategoryHandle matCat, UDMFastenerHandle materialHandle, ApplicationCategoryNode appCat) :
				base(materialHandle, appCat)
			{
				_diameter = matCat._typeDiameter.Convert(materialHandle.Diameter);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_weight = matCat._typeWeight.Convert(materialHandle.Weight);
			}
		}

		private class AggregateItem : UserDefinedAggregateItem
		{
			private readonly RealCell _diameter;
			private readonly RealCell _length;
			private readonly RealCell _weight;

			public override RealCell Diameter
			{
				get { return _diameter; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell Weight
			{
				get { return _weight; }
			}

			public AggregateItem(UDMFastenerCategoryHandle matCat, UDMFastenerHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
				_diameter = matCat._typeDiameter.Convert(materialHandle.Diameter);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_weight = matCat._typeWeight.Convert(materialHandle.Weight);
			}
		}

		private class MaterialUserItem : UserDefinedMaterialItem
		{
			private readonly RealCell _diameter;
			private readonly RealCell _length;
			private readonly RealCell _weight;

			public override RealCell Diameter
			{
				get { return _diameter; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell Weight
			{
				get { return _weight; }
			}

			public MaterialUserItem(UDMFastenerCategoryHandle matCat, UDMFastenerHandle materialHandle) :
				base(materialHandle)
			{
				_diameter = matCat._typeDiameter.Convert(materialHandle.Diameter);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_weight = matCat._typeWeight.Convert(materialHandle.Weight);
			}
		}
		#endregion

		#region CategoryHandle Overrides

		public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
		{
			return new UDMFastenerHandle((IUDMFastenerProvider)materialProvider);
		}

		/// <summary>
		/// Always makes a fastener, whatever materialType is passed. The new key pairs this
		/// category's Id with a fresh Guid, so each call yields a distinct material.
		/// </summary>
		public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
		{
			return new UDMFastenerHandle(new MaterialKey(Id, Guid.NewGuid()));
		}

		protected override void ClearRealPropertyCache()
		{
			_typeDiameter = null;
			_typeLength = null;
			_typeWeight = null;
		}

		/// <summary>
		/// Each type is resolved from the lookup by its own Id, with a predefined property type
		/// passed alongside it. Length is built with the LengthSmall predefined type.
		/// </summary>
		protected override void BuildRealPropertyTypes(Dictionary<Guid, PropertyDefinitionHandle> lookup)
		{
			_typeDiameter = CreateRealProperty<DiameterPropertyType>(lookup, DiameterPropertyType.Id, PredefinedPropertyType.Diameter);
			_typeLength = CreateRealProperty<LengthPropertyType>(lookup, LengthPropertyType.Id, PredefinedPropertyType.LengthSmall);
			_typeWeight = CreateRealProperty<WeightPropertyType>(lookup, WeightPropertyType.Id, PredefinedPropertyType.Weight);
		}

		/// <summary>
		/// The display and edit lists each yield the same three types, in the order diameter,
		/// length, weight. They yield null entries if they are enumerated after the cache has been
		/// cleared.
		/// </summary>
		protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
		{
			yield return _typeDiameter;
			yield return _typeLength;
			yield return _typeWeight;
		}

		protected override IEnumerable<PropertyAccessor> GetPropertyAccessors()
		{
			// Each accessor's lambda casts its material to UDMFastenerHandle. That means the
			// accessors work only with this category's fastener materials.
			yield return new RealAccessor(_typeDiameter, m => ((UDMFastenerHandle)m).Diameter);
			yield return new RealAccessor(_typeLength, m => ((UDMFastenerHandle)m).Length);
			yield return new RealAccessor(_typeWeight, m => ((UDMFastenerHandle)m).Weight);
		}

		protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
		{
			yield return _typeDiameter;
			yield return _typeLength;
			yield return _typeWeight;
		}

		#endregion

		#region IMaterialHandle Implementation

		public override UnitBaseGroup GetUnitBaseGroup()
		{
			return UnitBaseGroup.Piece;
		}

		public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// Does a linear search of MaterialCollection for a fastener whose key equals matKey. A
			// key that is not found yields null and skips the base lookup.
			var materialHandle = MaterialCollection.OfType<UDMFastenerHandle>().FirstOrDefault(m => (m.Key.Equals(matKey)));
			return materialHandle == null ? null : base.GetEnumPropertyValue(propertyId, matKey, dataHandle);
		}

		/// <summary>
		/// First finds the fastener by key, doing a linear search, and returns null when no
		/// fastener matches. Three property ids are answered straight from the handle. For example,
		/// the id of PredefinedPropertyType.Diameter returns materialHandle.Diameter. Any other id
		/// falls through to the base implementation.
		/// </summary>
		public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			var materialHandle = MaterialCollection.OfType<UDMFastenerHandle>().FirstOrDefault(m => (m.Key.Equals(matKey)));
			if (materialHandle != null)
			{
				if (propertyId == PredefinedPropertyType.Diameter.PropertyTypeID)
					return materialHandle.Diameter;

				// The length here is matched against the LengthTiny id.
				if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
					return materialHandle.Length;

				if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
					return materialHandle.Weight;

				return base.GetRealPropertyValue(propertyId, matKey, dataHandle);
			}

			return null;
		}

		public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// Follows the same rule as the enum lookup. It returns null for an unknown key, and
			// otherwise defers to the base class.
			var materialHandle = MaterialCollection.OfType<UDMFastenerHandle>().FirstOrDefault(m => (m.Key.Equals(matKey)));
			return materialHandle == null ? null : base.GetTextPropertyValue(propertyId, matKey, dataHandle);
		}

		#endregion

		#region Create Dynamic Nested Presentation Item

		/// <summary>
		/// The cast throws InvalidCastException if materialHandle is not a fastener. The same holds
		/// for every factory method below.
		/// </summary>
		public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
		{
			var material = (UDMFastenerHandle)materialHandle;
			return MaterialDimension.CreateFastener(materialHandle, material.Diameter, material.Length, material.Weight);
		}

		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
		{
			return new MaterialDisplayItem(this, (UDMFastenerHandle)materialHandle, useOriginalName);
		}

		/// <summary>
		/// Only the handle and inInventory reach the item. The data and color arguments are not
		/// used here.
		/// </summary>
		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
		{
			return new InventoryItem(this, (UDMFastenerHandle)materialHandle, inInventory);
		}

		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
		{
			return new CostItem(this, (UDMFastenerHandle)materialHandle, costInfo, tooltip);
		}

		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
		{
			return new PartCodeItem(this, (UDMFastenerHandle)materialHandle, partCodeValue, tooltip);
		}

		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
		{
			return new ApplicationItem(this, (UDMFastenerHandle)materialHandle, appCat);
		}

		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
		{
			return new AggregateItem(this, (UDMFastenerHandle)materialHandle, aggregate, inInventory);
		}

		/// <summary>
		/// Builds the user item from the fastener's three converted measurements, read from the
		/// category's cache when it is constructed.
		/// </summary>
		public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
		{
			return new MaterialUserItem(this, (UDMFastenerHandle)userMaterialHandle);
		}

		#endregion
	}
}
