/*
 * Supplies category behaviour for wall strip-bracing assemblies: a single manufacturer column and
 * filter, manufacturer text looked up by material key, a length dimension borrowed from the wall
 * bracing member the assembly contains, and factories for display, inventory, cost, part-code,
 * application and aggregate items. Each factory casts the MaterialHandle to
 * AssemblyWallStripBracingHandle and resolves the manufacturer name once through DataHandle. The
 * inventory item also builds tooltip rows from the bracing member and the assembly's fixings,
 * lazily on first read. Enum and real property lookups return null for every input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class AssemblyWallStripBracingCategoryHandle : TypedMaterialCategoryHandle<AssemblyWallStripBracing, AssemblyWallStripBracingHandle>, ILormeNixCompositeAssemblyCategory
	{
		/////////////////////
		// Public

		#region Constructor

		public AssemblyWallStripBracingCategoryHandle(ITypedMaterialCategoryProvider<AssemblyWallStripBracing> materialCategoryProvider)
			: base(materialCategoryProvider)
		{
		}

		#endregion

		#region Base Class Overrides

		public override AssemblyWallStripBracingHandle CreateHandle(ITypedMaterialProvider<AssemblyWallStripBracing> materialProvider)
		{
			return new AssemblyWallStripBracingHandle(materialProvider);
		}

		public override IEnumerable<MaterialType> MaterialTypes // yield
		{
			// The category covers only the WallBracingAssembly material type.
			get { yield return MaterialType.WallBracingAssembly; }
		}

		public override bool ShowAliasColumn
        {
            get 
            {
                // Two region types hide the alias column, and every other region defers to
                // IsAliasLicensed. Unlike the angle-and-strap category, P_CA_BC is not among the
                // exclusions.
                RegionType reg = MaterialCategoryHandle.RegionType;
                if (reg == RegionType.W_VIT_Clipnail_PKG || reg == RegionType.U_GBR_GBR)
                    return false;
                else
                    return IsAliasLicensed();
            }
        }

		public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes) // yield
		{
			// Only the manufacturer column is shown, whatever propertyTypes holds.
			yield return PredefinedPropertyType.Manufacturer;
		}

		public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
		{
			// Returns an empty sequence for every input, so no property accessors are exposed for
			// this category.
			return Enumerable.Empty<PropertyAccessor>();
		}

		public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
		{
			HashSet<Guid> manufacturerIds = new HashSet<Guid>();
			// The typed foreach casts each element, so each material must be an
			// AssemblyWallStripBracingHandle. Duplicate ids collapse in the set, so each
			// manufacturer appears once in the filter.
			foreach (AssemblyWallStripBracingHandle material in materials)
			{
				manufacturerIds.Add(material.ManufacturerId);
			}
			return new PropertyFilter[]
			{
				new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturerIds), (m, v) => ((AssemblyWallStripBracingHandle)m).ManufacturerId == (Guid)v)
			};
		}

		public override UnitBaseGroup GetUnitBaseGroup() { return UnitBaseGroup.LengthPiece; }

		/// <summary>
		/// This category exposes no enum or real properties, so both lookups return null for every
		/// id and key.
		/// </summary>
		public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
			return null;
        }

		public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
			return null;
        }

		public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// Linear scan of MaterialCollection by key. Only the manufacturer id yields text,
			// resolved through dataHandle. Unknown keys and other ids give null.
			AssemblyWallStripBracingHandle assemblyWallStripBracingHandle = MaterialCollection.OfType<AssemblyWallStripBracingHandle>().FirstOrDefault(m => { return m.Key.Equals(matKey); });
			if (assemblyWallStripBracingHandle != null)
			{
				if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
				{
					return dataHandle.GetManufacturerName(assemblyWallStripBracingHandle.ManufacturerId);
				}
			}
			return null;
		}

		public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
		{
			AssemblyWallStripBracingHandle assembly = (AssemblyWallStripBracingHandle)materialHandle;

			// The assembly's length comes from its wall bracing member: the first handle in the
			// wall bracing category whose Id is listed in CompositeMemberIDs. If the category is
			// null or no member matches, the length falls back to 0. For example, a member with
			// Length 2400 gives a length dimension of 2400, with 0 as the second value.
			WallBracingHandle bracing = null;
			WallBracingCategoryHandle category = data.MaterialCategoryCollection.WallBracingCategory;
			if (category != null)
			{
				// Casting a null result leaves bracing null, but a non-null element of another
				// type would throw InvalidCastException.
				bracing = (WallBracingHandle)category.MaterialCollection
					.FirstOrDefault(wbm => { return assembly.CompositeMemberIDs.Contains(wbm.Id); });
			}

			return MaterialDimension.CreateLength(materialHandle, bracing != null ? bracing.Length : 0f, 0f);
		}

		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
		{
			return new MaterialDisplayItem((AssemblyWallStripBracingHandle)materialHandle, data.GetManufacturerName(((AssemblyWallStripBracingHandle)materialHandle).ManufacturerId), useOriginalName);
		}

		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
			// This category builds inventory items through the overload with an explicit flag, and
			// the color argument is not used.
			AssemblyWallStripBracingHandle assemblyHandle = (AssemblyWallStripBracingHandle)materialHandle;
			return new InventoryItem(assemblyHandle, data.GetManufacturerName(assemblyHandle.ManufacturerId), inInventory);
        }

		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
			// The returned cost item can produce aggregate variants through MakeAggregate.
			return new CostItem((AssemblyWallStripBracingHandle)materialHandle, data.GetManufacturerName(((AssemblyWallStripBracingHandle)materialHandle).ManufacturerId), costInfo, tooltip);
		}

		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
		{
			return new PartCodeItem((AssemblyWallStripBracingHandle)materialHandle, data.GetManufacturerName(((AssemblyWallStripBracingHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
		}

		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
			return new ApplicationItem((AssemblyWallStripBracingHandle)materialHandle, data.GetManufacturerName(((AssemblyWallStripBracingHandle)materialHandle).ManufacturerId), appCat);
		}

		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
			return new AggregateItem((AssemblyWallStripBracingHandle)materialHandle, data.GetManufacturerName(((AssemblyWallStripBracingHandle)materialHandle).ManufacturerId), aggregate, inInventory);
		}

		#endregion

		#region MaterialDisplayItem Class

		/// <summary>
		/// Adds only the manufacturer name to the base display, and that name is fixed at
		/// construction.
		/// </summary>
		public class MaterialDisplayItem : MaterialDisplayHandle
		{
			#region Constructor

			public MaterialDisplayItem(AssemblyWallStripBracingHandle materialHandle, string manufacturer, bool useOriginalName)
				: base(materialHandle, useOriginalName)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }

			#endregion

			#region Member Variables

			private readonly AssemblyWallStripBracingHandle _materialHandle;
			private readonly string _manufacturer;

			#endregion
		}

		#endregion

		#region InventoryItem Class

		/// <summary>
		/// Because the class is private, callers see it only as the InventoryHandle returned by
		/// CreateItem.
		/// </summary>
		private class InventoryItem : InventoryHandle
		{
			#region Constructor

			public InventoryItem(AssemblyWallStripBracingHandle materialHandle, string manufacturer, bool inInventory)
				: base(materialHandle, inInventory)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }

			public override IEnumerable<AssemblyToolTipMemberItem> AssemblyToolTipItems
			{
				get
				{
					// The list is built on first read and cached in _assemblyToolTipItems, so
					// later reads return the same list.
					if (_assemblyToolTipItems == null)
					{
						List<AssemblyToolTipMemberItem> items = new List<AssemblyToolTipMemberItem>();
						// The first row is the bracing member with count 1, tagged with the first
						// fixing's ConnectionPartsId, or an empty string when there are no
						// fixings. Each fixing then adds its own row, so two fixings give three
						// rows in total.
						items.Add(new AssemblyToolTipMemberItem(_materialHandle.WallBracingID, 1, _materialHandle.Fixings.Any() ? _materialHandle.Fixings.First().ConnectionPartsId : string.Empty));
						foreach (ConnectionFixingInfo info in _materialHandle.Fixings)
						{
							items.Add(new AssemblyToolTipMemberItem(info.FastenerId, info.Count, info.ConnectionPartsId));
						}
						_assemblyToolTipItems = items;
					}
					return _assemblyToolTipItems;
				}
			}

			#endregion

			#region Member Variables

			private readonly AssemblyWallStripBracingHandle _materialHandle;
			private readonly string _manufacturer;
			/// <summary>
			/// Null until AssemblyToolTipItems is first read.
			/// </summary>
			private IEnumerable<AssemblyToolTipMemberItem> _assemblyToolTipItems;

			#endregion
		}

		#endregion

		#region CostItem Class

		private class CostItem : MaterialCostItem
		{
			#region Constructors

			public CostItem(AssemblyWallStripBracingHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
				: base(materialHandle, costInfo, tooltip)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}

			/// <summary>
			/// Reached only through MakeAggregate. The base gets the aggregate and the parent's
			/// Material, and the manufacturer name is copied from the parent.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
				: base(aggregateHandle, parentItem.Material, costInfo, tooltip)
			{
				_materialHandle = parentItem._materialHandle;
				_manufacturer = parentItem._manufacturer;
			}

			#endregion

			#region Public Methods

			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
			{
				// An aggregate for a different material id is refused with
				// ArgumentOutOfRangeException before any item is built.
				if (aggregateHandle.MaterialId != this.MaterialId) { throw new ArgumentOutOfRangeException("Material id mismatch"); }
				return new CostItem(this, aggregateHandle, costInfo, tooltip);
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }

			#endregion

			#region Member Variables

			private readonly AssemblyWallStripBracingHandle _materialHandle;
			private readonly string _manufacturer;

			#endregion
		}

		#endregion

		#region PartCodeItem Class

		private class PartCodeItem : MaterialPartCodeItem
		{
			#region Constructors

			public PartCodeItem(AssemblyWallStripBracingHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
				: base(materialHandle, partCodeValue, tooltip)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}

			/// <summary>
			/// The base receives the aggregate handle in place of the material handle, and only the
			/// manufacturer name carries over from the parent.
			/// </summary>
			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
				: base(aggregateHandle, partCodeValue, tooltip)
			{
				_materialHandle = parentItem._materialHandle;
				_manufacturer = parentItem._manufacturer;
			}

			#endregion

			#region Public Methods

			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
			{
				// Applies the same material-id guard as the cost item before building the derived
				// part-code item.
				if (aggregateHandle.MaterialId != this.MaterialId) { throw new ArgumentOutOfRangeException("Material id mismatch"); }
				return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }

			#endregion

			#region Member Variables

			private readonly AssemblyWallStripBracingHandle _materialHandle;
			private readonly string _manufacturer;

			#endregion
		}

		#endregion

		#region ApplicationItem Class

		public class ApplicationItem : ApplicationHandle
		{
			#region Constructor

			/// <summary>
			/// Beyond what the base stores, application items carry only the manufacturer name.
			/// </summary>
			public ApplicationItem(AssemblyWallStripBracingHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
				: base(materialHandle, appCat)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }

			#endregion

			#region Member Variables

			private readonly AssemblyWallStripBracingHandle _materialHandle;
			private readonly string _manufacturer;

			#endregion
		}

		#endregion

		#region Aggregate Class

		private class AggregateItem : AggregateItemHandle
		{
			#region Constructors

			/// <summary>
			/// The aggregate and inventory flag go to the base, and only the manufacturer name is
			/// cached here.
			/// </summary>
			public AggregateItem(AssemblyWallStripBracingHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }

			#endregion

			#region Member Variables

			private readonly AssemblyWallStripBracingHandle _materialHandle;
			private readonly string _manufacturer;

			#endregion
		}

		#endregion
	}
}
