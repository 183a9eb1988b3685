/*
 * Models a user-defined material category that has no predefined shape and no real property types
 * of its own. Its create methods produce GenericMaterialHandle instances whose keys pair this
 * category's Id with a new Guid, whether the material is new or cloned. The stock-length flag
 * decides both the unit base group and, when it changes, the default costing unit base type. The
 * display-item factories ignore their data argument, cast the material to
 * UserDefinedMaterialHandle and wrap it in thin nested subclasses of the user-defined item bases.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class GenericMaterialCategoryHandle : UserDefinedMaterialCategoryHandle
	{
		public override bool IsPredefined
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Iterator body, so each enumeration yields exactly one value and nothing else.
		/// </summary>
		public override IEnumerable<MaterialType> MaterialTypes { get { yield return MaterialType.UserDefinedMaterial; } }

		public override ShapeItem ShapeItem
		{
			get
			{
				return ShapeItem.NotDefined;
			}
		}
		
		/// <summary>
		/// Acts only when the flag actually changes, so calling it again with the current value
		/// keeps whatever UnitBaseType has since been set; a real toggle resets UnitBaseType to the
		/// default for the new flag value.
		/// </summary>
		public void SetIsStockLength(bool value)
		{
			if (value != IsStockLength)
			{
				IsStockLength = value;
				// Runs after IsStockLength is updated and receives the new value, so the default
				// always matches the new flag.
				UnitBaseType = GetDefaultUnitBaseType(value);
			}
		}

		internal GenericMaterialCategoryHandle(IGenericMaterialCategoryProvider materialCategoryProvider)
			: base(materialCategoryProvider)
		{ }

		/// <summary>
		/// A new category starts with the Piece costing unit; GetUnitBaseGroup also yields Piece
		/// because IsStockLength has not been set here.
		/// </summary>
		public GenericMaterialCategoryHandle(Guid id)
			: base(id, Enumerable.Empty<Guid>())
		{
			UnitBaseType = CostingUnitBaseType.Piece;
		}

		public GenericMaterialCategoryHandle(MaterialCategory matCat)
			: base(matCat)
		{ }

		#region Create Methods Overrides

		/// <summary>
		/// The cast throws InvalidCastException unless the provider also implements
		/// IGenericMaterialProvider.
		/// </summary>
		public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
		{
			return new GenericMaterialHandle((IGenericMaterialProvider)materialProvider);
		}

		/// <summary>
		/// materialType is ignored: every material made here is a generic one keyed by this
		/// category's Id plus a new Guid.
		/// </summary>
		public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
		{
			return new GenericMaterialHandle(new MaterialKey(Id, Guid.NewGuid()));
		}

		/// <summary>
		/// The clone always gets a new key in this category, and its name, description and obsolete
		/// flag come from the arguments and display handle. Only a generic source also contributes
		/// its property values; any other material type gives an empty property list, and its
		/// application group is read from materialToClone.Material.
		/// </summary>
		public override UserDefinedMaterialHandle CreateFromClone(string name, MaterialDisplayHandle materialToClone)
		{
			var key = new MaterialKey(Id, Guid.NewGuid());

			var genericMaterial = materialToClone.Material as GenericMaterialHandle;
			if (genericMaterial == null)
			{
				return new GenericMaterialHandle(key, name, materialToClone.Description, materialToClone.Material.ApplicationGroup, materialToClone.IsObsolete, Enumerable.Empty<PropertyValueHandle>());
			}

			return new GenericMaterialHandle(key, name, materialToClone.Description, genericMaterial.ApplicationGroup, materialToClone.IsObsolete, genericMaterial.Properties);
		}

		#endregion

		#region Property Type Overrides

		/// <summary>
		/// Example: IsStockLength false gives Piece, true gives LengthPiece.
		/// </summary>
		public override UnitBaseGroup GetUnitBaseGroup()
		{
			if (!IsStockLength)
			{
				return UnitBaseGroup.Piece;
			}

			return UnitBaseGroup.LengthPiece;
		}

		/// <summary>
		/// These property-type hooks are empty because this category has no real property types, so
		/// no cache or lookup entries exist to build or clear.
		/// </summary>
		protected override void ClearRealPropertyCache()
		{
		}

		protected override void BuildRealPropertyTypes(Dictionary<Guid, PropertyDefinitionHandle> lookup)
		{
		}

		/// <summary>
		/// The display, accessor and edit property lists are all empty, so materials here show no
		/// category-specific property rows.
		/// </summary>
		protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
		{
			return Enumerable.Empty<MaterialPropertyType>();
		}

		protected override IEnumerable<PropertyAccessor> GetPropertyAccessors()
		{
			return Enumerable.Empty<PropertyAccessor>();
		}

		protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
		{
			return Enumerable.Empty<MaterialPropertyType>();
		}

		#endregion

		#region Display Item Creation Methods

		/// <summary>
		/// data is unused; the cast throws InvalidCastException if the handle is not a
		/// UserDefinedMaterialHandle, as in each factory below.
		/// </summary>
		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
		{
			return new MaterialDisplayItem((UserDefinedMaterialHandle)materialHandle, useOriginalName);
		}

		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
		{
			return new InventoryItem((UserDefinedMaterialHandle)materialHandle, inInventory);
		}

		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
		{
			return new CostItem((UserDefinedMaterialHandle)materialHandle, costInfo, tooltip);
		}

		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
		{
			return new PartCodeItem((UserDefinedMaterialHandle)materialHandle, partCodeValue, tooltip);
		}

		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
		{
			return new ApplicationItem((UserDefinedMaterialHandle)materialHandle, appCat);
		}

		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
		{
			return new AggregateItem((UserDefinedMaterialHandle)materialHandle, aggregate, inInventory);
		}

		public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
		{
			return new MaterialItem((UserDefinedMaterialHandle)userMaterialHandle);
		}

		#endregion

		#region Display Item Classes

		public class MaterialDisplayItem : UserDefinedDisplayItem
		{
			public MaterialDisplayItem(UserDefinedMaterialHandle materialHandle, bool useOriginalName)
				: base(materialHandle, useOriginalName)
			{
			}
		}

		private class InventoryItem : UserDefinedInventoryItem
		{
			public InventoryItem(UserDefinedMaterialHandle materialHandle, bool inInventory)
				: base(materialHandle, inInventory)
			{
			}
		}

		private class CostItem : UserDefinedCostItem
		{
			public CostItem(UserDefinedMaterialHandle materialHandle, ICostInfo costInfo, string tooltip)
				: base(materialHandle, costInfo, tooltip)
			{
			}

			/// <summary>
			/// Used only by MakeAggregate; the aggregate cost item reuses the parent item's
			/// material.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
				: base(aggregateHandle, parentItem.UserDefinedMaterial, costInfo, tooltip)
			{
			}

			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
			{
				// An aggregate can only be derived for the same material; a different MaterialId
				// throws before any item is built.
				if (aggregateHandle.MaterialId != this.MaterialId)
				{
					throw new ArgumentOutOfRangeException("Material id mismatch");
				}

				return new CostItem(this, aggregateHandle, costInfo, tooltip);
			}
		}

		private class PartCodeItem : UserDefinedPartCodeItem
		{
			public PartCodeItem(UserDefinedMaterialHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
				: base(materialHandle, partCodeValue, tooltip)
			{
			}

			/// <summary>
			/// Used only by MakeAggregate below; the new part-code item reuses the parent item's
			/// Material.
			/// </summary>
			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
				: base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
			{
			}

			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
			{
				if (aggregateHandle.MaterialId != this.MaterialId)
				{
					throw new ArgumentOutOfRangeException("Material id mismatch");
				}

				return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
			}
		}

		public class ApplicationItem : UserDefinedApplicationItem
		{
			public ApplicationItem(UserDefinedMaterialHandle materialHandle, ApplicationCategoryNode appCat)
				: base(materialHandle, appCat)
			{
			}
		}

		private class AggregateItem : UserDefinedAggregateItem
		{
			public AggregateItem(UserDefinedMaterialHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
			}
		}

		public class MaterialItem : UserDefinedMaterialItem
		{
			public MaterialItem(UserDefinedMaterialHandle materialHandle)
				: base(materialHandle)
			{
			}
		}

		#endregion
	}
}
