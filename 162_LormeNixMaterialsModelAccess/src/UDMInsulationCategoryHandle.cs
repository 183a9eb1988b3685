/*
 * Handles the user-defined insulation material category. It fixes the category's material type to
 * Insulation, makes insulation material handles, and builds five real property types (actual
 * width, thickness, length, mass per area, coverage) from a property definition lookup. It reads
 * property values for materials held in MaterialCollection. It also builds the display, inventory,
 * cost, part-code, application, aggregate and user-material wrappers. The five cached property
 * type fields are shared by the property methods and every nested item class. Each item
 * constructor calls Convert on those fields, so BuildRealPropertyTypes must have filled them
 * before any Create* item method runs, and not after ClearRealPropertyCache has reset them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;


namespace LormeNix.Materials.ModelAccess
{
public sealed class UDMInsulationCategoryHandle : UserDefinedMaterialCategoryHandle
	{
		#region Member Variables

		/// <summary>
		/// Cached property types used to turn raw handle values into RealCell values. They stay
		/// null until BuildRealPropertyTypes runs and go back to null in ClearRealPropertyCache.
		/// </summary>
		private ActualWidthPropertyType _typeActualWidth;
		private ThicknessPropertyType _typeThickness;
		private LengthPropertyType _typeLength;
		private MassPerAreaPropertyType _typeMassPerArea;
		private CoveragePropertyType _typeCoverage;

		#endregion Member Variables

		#region Construction

		/// <summary>
		/// Each constructor only forwards to the base category handle and adds no
		/// insulation-specific state.
		/// </summary>
		public UDMInsulationCategoryHandle(IUDMInsulationCategoryProvider materialCategoryProvider)
			: base(materialCategoryProvider)
		{

		}

		public UDMInsulationCategoryHandle(Guid id, IEnumerable<Guid> idApplicationMaterialCategoryList)
			: base(id, idApplicationMaterialCategoryList)
		{
		}

		public UDMInsulationCategoryHandle(MaterialCategory matCat)
			: base(matCat)
		{
		}

		#endregion Construction

		#region Accessors

		public override bool IsPredefined
		{
			// True only for the one category whose Id is the predefined insulation category key.
			// Any other insulation category, such as one with a freshly generated Guid, reports
			// false.
			get { return Id == MaterialCategoryKey.UDMInsulationTypeId; }
		}

		public override IEnumerable<MaterialType> MaterialTypes
		{
			// A single-item sequence, so this category only ever offers the Insulation material
			// type.
			get { yield return MaterialType.Insulation; }
		}

		public override ShapeItem ShapeItem
		{
			get { return ShapeItem.Insulation; }
		}

		public IEnumerable<UDMInsulationHandle> Materials
		{
			// Cast, not OfType, so enumerating throws InvalidCastException if MaterialCollection
			// holds a handle that is not a UDMInsulationHandle. The lookup methods further down
			// use OfType and skip such handles instead.
			get { return MaterialCollection.Cast<UDMInsulationHandle>(); }
		}

		#endregion Accessors

		#region Creators

		public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
		{
			// The provider must implement IUDMInsulationProvider. Otherwise the cast throws before
			// any handle is created.
			return new UDMInsulationHandle((IUDMInsulationProvider)materialProvider);
		}

		public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
		{
			// The materialType argument is ignored. The key pairs this category's Id with a new
			// Guid, so every call yields a material with a distinct key.
			return new UDMInsulationHandle(new MaterialKey(Id, Guid.NewGuid()));
		}

		#endregion Creators

		#region Properties

			#region Real Properties
		/// <summary>
		/// Nulls all five cached types so that the next BuildRealPropertyTypes call starts fresh.
		/// Item creation between the two calls would dereference null fields.
		/// </summary>
		protected override void ClearRealPropertyCache()
		{
			_typeActualWidth = null;
			_typeThickness = null;
			_typeLength = null;
			_typeMassPerArea = null;
			_typeCoverage = null;
		}

		/// <summary>
		/// Each property is resolved from the lookup by its type's Id, together with a predefined
		/// property type. Width, thickness and length use the Small predefined variants, while mass
		/// per area and coverage use their single variants.
		/// </summary>
		protected override void  BuildRealPropertyTypes(Dictionary<Guid, PropertyDefinitionHandle> lookup)
		{
			_typeActualWidth = CreateRealProperty<ActualWidthPropertyType>(lookup, ActualWidthPropertyType.Id, PredefinedPropertyType.ActualWidthSmall);
			_typeThickness = CreateRealProperty<ThicknessPropertyType>(lookup, ThicknessPropertyType.Id, PredefinedPropertyType.ThicknessSmall);
			_typeLength = CreateRealProperty<LengthPropertyType>(lookup, LengthPropertyType.Id, PredefinedPropertyType.LengthSmall);
			_typeMassPerArea = CreateRealProperty<MassPerAreaPropertyType>(lookup, MassPerAreaPropertyType.Id, PredefinedPropertyType.MassPerArea);
			_typeCoverage = CreateRealProperty<CoveragePropertyType>(lookup, CoveragePropertyType.Id, PredefinedPropertyType.Coverage);
		}

		protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
		{
			// Display order is width, length, thickness, mass per area, coverage. This differs
			// from the field order and matches the accessor and edit sequences below.
			yield return _typeActualWidth;
			yield return _typeLength;
			yield return _typeThickness;
			yield return _typeMassPerArea;
			yield return _typeCoverage;
		}

		protected override IEnumerable<PropertyAccessor> GetPropertyAccessors()
		{
			// Each accessor pairs a property type with a getter that casts the material to
			// UDMInsulationHandle. Passing another handle type throws at read time, not when the
			// accessor is built.
			yield return new RealAccessor(_typeActualWidth, m => ((UDMInsulationHandle)m).Width);
			yield return new RealAccessor(_typeLength, m => ((UDMInsulationHandle)m).Length);
			yield return new RealAccessor(_typeThickness, m => ((UDMInsulationHandle)m).Thickness);
			yield return new RealAccessor(_typeMassPerArea, m => ((UDMInsulationHandle)m).MassPerArea);
			yield return new RealAccessor(_typeCoverage, m => ((UDMInsulationHandle)m).Coverage);
		}

		protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
		{ 
			// The editable set and its order are the same as the display set. If one list changes,
			// the other should be checked to keep them aligned.
			yield return _typeActualWidth;
			yield return _typeLength;
			yield return _typeThickness;
			yield return _typeMassPerArea;
			yield return _typeCoverage;
		}
			#endregion Real Properties

		public override UnitBaseGroup GetUnitBaseGroup()
		{
			// Insulation materials in this category are counted by piece.
			return UnitBaseGroup.Piece;
		}

		public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// Defers to the base class only when a UDMInsulationHandle with an equal key is in
			// MaterialCollection, found by a linear scan. An unknown key returns null without
			// calling the base.
			if (MaterialCollection.OfType<UDMInsulationHandle>().FirstOrDefault(m => m.Key.Equals(matKey)) != null)
			return base.GetEnumPropertyValue(propertyId, matKey, dataHandle);
			return null;
		}

		public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// Linear scan by key equality. Handles of other types are skipped by OfType, and a
			// missing key gives null.
			var material = MaterialCollection.OfType<UDMInsulationHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
			if (material != null)
			{
				// The checks compare against the Tiny predefined ids and return the handle's value
				// directly. For example, the ThicknessTiny id on a found material returns
				// material.Thickness. Coverage and any other id fall through to the base lookup.
				if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID) return material.Width;
				if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID) return material.Length;
				if (propertyId == PredefinedPropertyType.MassPerArea.PropertyTypeID) return material.MassPerArea;
				if (propertyId == PredefinedPropertyType.ThicknessTiny.PropertyTypeID) return material.Thickness;
				return base.GetRealPropertyValue(propertyId, matKey, dataHandle);
			}
			return null;
		}

		public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// No text properties are exposed for this category, so every id and key yields null.
			return null;
		}
			#endregion Properties

		#region MaterialDimension

		public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
		{
			// The cast throws for non-insulation handles. The sheet dimension takes thickness,
			// width, length and mass per area in that order, and coverage is not part of it.
			var material = (UDMInsulationHandle)materialHandle;
			return MaterialDimension.CreateSheet(materialHandle, material.Thickness, material.Width, material.Length, material.MassPerArea);
		}

		#endregion MaterialDimension

		#region MaterialItems

		/// <summary>
		/// A display row for one insulation material. Its five cells are built once from the
		/// material's values at construction.
		/// </summary>
		private class MaterialDisplayItem : UserDefinedDisplayItem
		{
			#region Member Variables

			private readonly RealCell _thickness;
			private readonly RealCell _width;
			private readonly RealCell _length;
			private readonly RealCell _massPerArea;
			private readonly RealCell _coverage;

			#endregion Member Variables

			#region Accessors
			public override RealCell Thickness
			{
				get { return _thickness; }
			}

			public override RealCell Width
			{
				get { return _width; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell MassPerArea
			{
				get { return _massPerArea; }
			}

			public override RealCell Coverage
			{
				get { return _coverage; }
			}
			#endregion Accessors

			public MaterialDisplayItem(UDMInsulationCategoryHandle matCat, UDMInsulationHandle materialHandle, bool useOriginalName)
				: base(materialHandle, useOriginalName)
			{
				// Reads the handle's values once, so later edits to the material are not reflected
				// in this item. The category's property types must already be built, or these
				// Convert calls hit null.
				_thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
				_width = matCat._typeActualWidth.Convert(materialHandle.Width);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_massPerArea = matCat._typeMassPerArea.Convert(materialHandle.MassPerArea);
				_coverage = matCat._typeCoverage.Convert(materialHandle.Coverage);
			}
		}

		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
		{
			// Passes this category so the item can use its cached property types. The cast throws
			// if the handle is not an insulation handle.
			return new MaterialDisplayItem(this, (UDMInsulationHandle)materialHandle, useOriginalName);
		}

		/// <summary>
		/// An inventory row with the same five converted cells as the display item, plus the base
		/// inventory flag.
		/// </summary>
		private class InventoryItem : UserDefinedInventoryItem
		{
			#region Member Variables

			private readonly RealCell _thickness;
			private readonly RealCell _width;
			private readonly RealCell _length;
			private readonly RealCell _massPerArea;
			private readonly RealCell _coverage;

			#endregion Member Variables

			#region Accessors

			public override RealCell Thickness
			{
				get { return _thickness; }
			}

			public override RealCell Width
			{
				get { return _width; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell MassPerArea
			{
				get { return _massPerArea; }
			}

			public override RealCell Coverage
			{
				get { return _coverage; }
			}

			#endregion Accessors

			public InventoryItem(UDMInsulationCategoryHandle matCat, UDMInsulationHandle materialHandle, bool inInventory)
				: base(materialHandle, inInventory)
			{
				_thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
				_width = matCat._typeActualWidth.Convert(materialHandle.Width);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_massPerArea = matCat._typeMassPerArea.Convert(materialHandle.MassPerArea);
				_coverage = matCat._typeCoverage.Convert(materialHandle.Coverage);
			}
		}

		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
		{
			// The color argument is not used for insulation inventory items.
			return new InventoryItem(this, (UDMInsulationHandle)materialHandle, inInventory);
		}

		/// <summary>
		/// A cost row for one material. It can spawn aggregate variants that share its converted
		/// cells.
		/// </summary>
		private class CostItem : UserDefinedCostItem
		{
			#region Member Variables
			private readonly RealCell _thickness;
			private readonly RealCell _width;
			private readonly RealCell _length;
			private readonly RealCell _massPerArea;
			private readonly RealCell _coverage;

			#endregion Member Variables

			#region Accessors

			public override RealCell Thickness
			{
				get { return _thickness; }
			}

			public override RealCell Width
			{
				get { return _width; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell MassPerArea
			{
				get { return _massPerArea; }
			}

			public override RealCell Coverage
			{
				get { return _coverage; }
			}

			#endregion Accessors

			public CostItem(UDMInsulationCategoryHandle matCat, UDMInsulationHandle materialHandle, ICostInfo costInfo, string tooltip)
				: base(materialHandle, costInfo, tooltip)
			{
				_thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
				_width = matCat._typeActualWidth.Convert(materialHandle.Width);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_massPerArea = matCat._typeMassPerArea.Convert(materialHandle.MassPerArea);
				_coverage = matCat._typeCoverage.Convert(materialHandle.Coverage);
			}

			/// <summary>
			/// Builds an aggregate variant from an existing cost item by reusing the parent's
			/// cells, so no conversion runs and the category handle is not needed.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
				: base(aggregateHandle, parentItem.UserDefinedMaterial, costInfo, tooltip)
			{
				_thickness = parentItem._thickness;
				_width = parentItem._width;
				_length = parentItem._length;
				_massPerArea = parentItem._massPerArea;
				_coverage = parentItem._coverage;
			}

			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
			{
				// Only an aggregate product of the same material may be derived. A different
				// MaterialId throws before any item is built.
				if (aggregateHandle.MaterialId != MaterialId)
					throw new ArgumentOutOfRangeException("Material id mismatch");
				return new CostItem(this, aggregateHandle, costInfo, tooltip);
			}
		}

		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
		{
			return new CostItem(this, (UDMInsulationHandle)materialHandle, costInfo, tooltip);
		}

		/// <summary>
		/// A part-code row with the same five converted cells. Like CostItem, it can produce
		/// aggregate variants.
		/// </summary>
		private class PartCodeItem : UserDefinedPartCodeItem
		{
			#region Member Variables
			private readonly RealCell _thickness;
			private readonly RealCell _width;
			private readonly RealCell _length;
			private readonly RealCell _massPerArea;
			private readonly RealCell _coverage;

			#endregion Member Variables

			#region Accessors

			public override RealCell Thickness
			{
				get { return _thickness; }
			}

			public override RealCell Width
			{
				get { return _width; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell MassPerArea
			{
				get { return _massPerArea; }
			}

			public override RealCell Coverage
			{
				get { return _coverage; }
			}

			#endregion Accessors

			public PartCodeItem(UDMInsulationCategoryHandle matCat, UDMInsulationHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
				: base(materialHandle, partCodeValue, tooltip)
			{
				_thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
				_width = matCat._typeActualWidth.Convert(materialHandle.Width);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_massPerArea = matCat._typeMassPerArea.Convert(materialHandle.MassPerArea);
				_coverage = matCat._typeCoverage.Convert(materialHandle.Coverage);
			}

			/// <summary>
			/// The aggregate variant takes the parent's material and copies its already converted
			/// cells instead of converting again.
			/// </summary>
			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
				: base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
			{
				_thickness = parentItem._thickness;
				_width = parentItem._width;
				_length = parentItem._length;
				_massPerArea = parentItem._massPerArea;
				_coverage = parentItem._coverage;
			}

			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
			{
				// Rejects an aggregate belonging to a different material, mirroring the cost item
				// check.
				if (aggregateHandle.MaterialId != MaterialId)
					throw new ArgumentOutOfRangeException("Material id mismatch");
				return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
			}
		}

		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
		{
			return new PartCodeItem(this, (UDMInsulationHandle)materialHandle, partCodeValue, tooltip);
		}

		/// <summary>
		/// An application-category row. Its cells are converted once from the material when it is
		/// constructed.
		/// </summary>
		private class ApplicationItem : UserDefinedApplicationItem
		{
			#region Member Variables
			private readonly RealCell _thickness;
			private readonly RealCell _width;
			private readonly RealCell _length;
			private readonly RealCell _massPerArea;
			private readonly RealCell _coverage;

			#endregion Member Variables

			#region Accessors

			public override RealCell Thickness
			{
				get { return _thickness; }
			}

			public override RealCell Width
			{
				get { return _width; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell MassPerArea
			{
				get { return _massPerArea; }
			}

			public override RealCell Coverage
			{
				get { return _coverage; }
			}

			#endregion Accessors

			public ApplicationItem(UDMInsulationCategoryHandle matCat, UDMInsulationHandle materialHandle, ApplicationCategoryNode appCat)
				: base(materialHandle, appCat)
			{
				_thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
				_width = matCat._typeActualWidth.Convert(materialHandle.Width);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_massPerArea = matCat._typeMassPerArea.Convert(materialHandle.MassPerArea);
				_coverage = matCat._typeCoverage.Convert(materialHandle.Coverage);
			}
		}

		/// <summary>
		/// The data argument is unused. The item depends only on the material handle, this
		/// category's property types and the application node.
		/// </summary>
		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
		{
			return new ApplicationItem(this, (UDMInsulationHandle)materialHandle, appCat);
		}

		/// <summary>
		/// An aggregate product row for one material, carrying the inventory flag to the base
		/// class.
		/// </summary>
		private class AggregateItem : UserDefinedAggregateItem
		{
			#region Member Variables

			private readonly RealCell _thickness;
			private readonly RealCell _width;
			private readonly RealCell _length;
			private readonly RealCell _massPerArea;
			private readonly RealCell _coverage;

			#endregion Member Variables

			#region Accessors

			public override RealCell Thickness
			{
				get { return _thickness; }
			}

			public override RealCell Width
			{
				get { return _width; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell MassPerArea
			{
				get { return _massPerArea; }
			}

			public override RealCell Coverage
			{
				get { return _coverage; }
			}

			#endregion Accessors

			public AggregateItem(UDMInsulationCategoryHandle matCat, UDMInsulationHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
				_thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
				_width = matCat._typeActualWidth.Convert(materialHandle.Width);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_massPerArea = matCat._typeMassPerArea.Convert(materialHandle.MassPerArea);
				_coverage = matCat._typeCoverage.Convert(materialHandle.Coverage);
			}
		}

		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
		{
			// The data argument is unused, and the cast throws for non-insulation handles.
			return new AggregateItem(this, (UDMInsulationHandle)materialHandle, aggregate, inInventory);
		}

		/// <summary>
		/// A user-material row that wraps only the material handle plus the five converted cells.
		/// </summary>
		private class MaterialUserItem : UserDefinedMaterialItem
		{
			#region Member Variables
			private readonly RealCell _thickness;
			private readonly RealCell _width;
			private readonly RealCell _length;
			private readonly RealCell _massPerArea;
			private readonly RealCell _coverage;

			#endregion Member Variables

			#region Accessors

			public override RealCell Thickness
			{
				get { return _thickness; }
			}

			public override RealCell Width
			{
				get { return _width; }
			}

			public override RealCell Length
			{
				get { return _length; }
			}

			public override RealCell MassPerArea
			{
				get { return _massPerArea; }
			}

			public override RealCell Coverage
			{
				get { return _coverage; }
			}

			#endregion Accessors

			public MaterialUserItem(UDMInsulationCategoryHandle matCat,UDMInsulationHandle materialHandle)
				: base(materialHandle)
			{
				_thickness = matCat._typeThickness.Convert(materialHandle.Thickness);
				_width = matCat._typeActualWidth.Convert(materialHandle.Width);
				_length = matCat._typeLength.Convert(materialHandle.Length);
				_massPerArea = matCat._typeMassPerArea.Convert(materialHandle.MassPerArea);
				_coverage = matCat._typeCoverage.Convert(materialHandle.Coverage);
			}
		}

		public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
		{
			// The user material handle must be a UDMInsulationHandle. Otherwise the cast throws
			// before the item is built.
			return new MaterialUserItem(this, (UDMInsulationHandle)userMaterialHandle);
		}

		#endregion MaterialItems
    }
}
