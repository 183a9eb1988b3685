/*
 * Adapts threaded-rod materials to the generic category machinery by naming the category's
 * material type, display columns, property accessors, filters and per-key property lookups, and by
 * wrapping rods in six kinds of row objects. Each Create method casts the incoming MaterialHandle
 * to ThreadedRodHandle and resolves the manufacturer name through DataHandle. It then hands both
 * to a nested item class, which converts type, length and diameter once in its constructor and
 * serves the cached results through overrides. Cost and part-code items can spawn aggregate copies
 * tied to an AggregateProductHandle, but only for the same material id. Passing any other handle
 * type fails at the explicit cast with InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.Resources;
using CM = LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
   /// <summary>
   /// The base class is specialised on the ThreadedRod model type and on ThreadedRodHandle, which
   /// CreateHandle builds for each material provider.
   /// </summary>
   public sealed class ThreadedRodCategoryHandle : TypedMaterialCategoryHandle<ThreadedRod, ThreadedRodHandle>
   {
      /// <summary>
      /// Row used for material display; the manufacturer name arrives already resolved, so this
      /// class never touches DataHandle.
      /// </summary>
      private class MaterialDisplayItem : MaterialDisplayHandle
      {
         private readonly ThreadedRodHandle _materialHandle;
         /// <summary>
         /// The converted values are snapshots taken at construction; later changes on the handle
         /// are not reflected in this row.
         /// </summary>
         private readonly string _threadedRodType;
         private readonly string _manufacturer;
         private readonly RealCell _length;
         private readonly RealCell _diameter;

         public MaterialDisplayItem(ThreadedRodHandle materialHandle, string manufacturer, bool useOriginalName)
            : base(materialHandle, useOriginalName)
         {
            _materialHandle = materialHandle;
            // Convert turns the enum into the text shown in the ThreadedRodType column, so the
            // getters below return ready-made strings and cells.
            _threadedRodType = PredefinedPropertyType.ThreadedRodType.Convert(_materialHandle.ThreadedRodType);
            _manufacturer = manufacturer;
            // Length goes through LengthSmall, the same property type that GetDisplayPropertyTypes
            // and the filters use for this column, so display and filter units stay consistent.
            _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            _diameter = PredefinedPropertyType.Diameter.Convert(_materialHandle.Diameter);
         }

         public override string ThreadedRodType { get { return _threadedRodType; } }
         public override string Manufacturer { get { return _manufacturer; } }
         public override RealCell Length { get { return _length; } }
         public override RealCell Diameter { get { return _diameter; } }
      }

      /// <summary>
      /// Inventory row: the same four cached values as the display row, with the inventory flag
      /// handled by the base class.
      /// </summary>
      private class InventoryItem : InventoryHandle
      {
         private readonly ThreadedRodHandle _materialHandle;
         private readonly string _threadedRodType;
         private readonly string _manufacturer;
         private readonly RealCell _length;
         private readonly RealCell _diameter;

         public InventoryItem(ThreadedRodHandle materialHandle, string manufacturer, bool inInventory)
            : base(materialHandle, inInventory)
         {
            _materialHandle = materialHandle;
            _threadedRodType = PredefinedPropertyType.ThreadedRodType.Convert(_materialHandle.ThreadedRodType);
            _manufacturer = manufacturer;
            _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            _diameter = PredefinedPropertyType.Diameter.Convert(_materialHandle.Diameter);
         }

         public override string ThreadedRodType { get { return _threadedRodType; } }
         public override string Manufacturer { get { return _manufacturer; } }
         public override RealCell Length { get { return _length; } }
         public override RealCell Diameter { get { return _diameter; } }
      }

      /// <summary>
      /// Cost row with two construction paths: a public one from a material handle, and a private
      /// one that derives an aggregate row from an existing cost row.
      /// </summary>
      private class CostItem : MaterialCostItem
      {
         private readonly ThreadedRodHandle _materialHandle;
         private readonly string _threadedRodType;
         private readonly string _manufacturer;
         private readonly RealCell _length;
         private readonly RealCell _diameter;

         public CostItem(ThreadedRodHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
            : base(materialHandle, costInfo, tooltip)
         {
            _materialHandle = materialHandle;
            _threadedRodType = PredefinedPropertyType.ThreadedRodType.Convert(_materialHandle.ThreadedRodType);
            _manufacturer = manufacturer;
            _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            _diameter = PredefinedPropertyType.Diameter.Convert(_materialHandle.Diameter);
         }

         /// <summary>
         /// Reuses the parent's handle and already-resolved manufacturer name, so no second name
         /// lookup is needed. The base receives both the aggregate handle and the parent's
         /// Material, unlike the part-code variant, which passes only the aggregate.
         /// </summary>
         private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
         {
            _materialHandle = parentItem._materialHandle;
            // The values are reconverted from the shared handle rather than copied from the
            // parent's fields; both paths give the same results because they read the same handle.
            _threadedRodType = PredefinedPropertyType.ThreadedRodType.Convert(_materialHandle.ThreadedRodType);
            _manufacturer = parentItem._manufacturer;
            _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            _diameter = PredefinedPropertyType.Diameter.Convert(_materialHandle.Diameter);
         }

         public override string ThreadedRodType { get { return _threadedRodType; } }
         public override string Manufacturer { get { return _manufacturer; } }
         public override RealCell Length { get { return _length; } }
         public override RealCell Diameter { get { return _diameter; } }

         public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle,
            ICostInfo costInfo, string tooltip)
         {
            // An aggregate may only be attached to the material this row belongs to. For example,
            // an aggregate whose MaterialId names a different rod is rejected with an exception
            // instead of producing a mixed row.
            if (aggregateHandle.MaterialId != MaterialId)
            {
               throw new ArgumentOutOfRangeException("Material id mismatch");
            }

            return new CostItem(this, aggregateHandle, costInfo, tooltip);
         }
      }

      /// <summary>
      /// Part-code row; it follows the same structure as CostItem but carries a PartCodeValueHandle
      /// instead of cost information.
      /// </summary>
      private class PartCodeItem : MaterialPartCodeItem
      {
         private readonly ThreadedRodHandle _materialHandle;
         private readonly string _threadedRodType;
         private readonly string _manufacturer;
         private readonly RealCell _length;
         private readonly RealCell _diameter;

         public PartCodeItem(ThreadedRodHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
            : base(materialHandle, partCodeValue, tooltip)
         {
            _materialHandle = materialHandle;
            _threadedRodType = PredefinedPropertyType.ThreadedRodType.Convert(_materialHandle.ThreadedRodType);
            _manufacturer = manufacturer;
            _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            _diameter = PredefinedPropertyType.Diameter.Convert(_materialHandle.Diameter);
         }

         /// <summary>
         /// The base gets only the aggregate handle and the part-code value; the rod properties
         /// still come from the parent's handle.
         /// </summary>
         private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            : base(aggregateHandle, partCodeValue, tooltip)
         {
            _materialHandle = parentItem._materialHandle;
            _threadedRodType = PredefinedPropertyType.ThreadedRodType.Convert(_materialHandle.ThreadedRodType);
            _manufacturer = parentItem._manufacturer;
            _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            _diameter = PredefinedPropertyType.Diameter.Convert(_materialHandle.Diameter);
         }

         public override string ThreadedRodType { get { return _threadedRodType; } }
         public override string Manufacturer { get { return _manufacturer; } }
         public override RealCell Length { get { return _length; } }
         public override RealCell Diameter { get { return _diameter; } }

         public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
         {
            // The same material-id guard as in CostItem.MakeAggregate: a mismatching aggregate
            // throws instead of creating a row.
            if (aggregateHandle.MaterialId != MaterialId)
            {
               throw new ArgumentOutOfRangeException("Material id mismatch");
            }

            return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
         }
      }

      /// <summary>
      /// Row that pairs a rod with one aggregate product and an inventory flag; unlike the cost and
      /// part-code rows, it has no MakeAggregate step.
      /// </summary>
      private class AggregateItem : AggregateItemHandle
      {
         private readonly ThreadedRodHandle _materialHandle;
         private readonly string _threadedRodType;
         private readonly string _manufacturer;
         private readonly RealCell _length;
         private readonly RealCell _diameter;

         public AggregateItem(ThreadedRodHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
            : base(materialHandle, aggregate, inInventory)
         {
            _materialHandle = materialHandle;
            _threadedRodType = PredefinedPropertyType.ThreadedRodType.Convert(_materialHandle.ThreadedRodType);
            _manufacturer = manufacturer;
            _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            _diameter = PredefinedPropertyType.Diameter.Convert(_materialHandle.Diameter);
         }

         public override string ThreadedRodType { get { return _threadedRodType; } }
         public override string Manufacturer { get { return _manufacturer; } }
         public override RealCell Length { get { return _length; } }
         public override RealCell Diameter { get { return _diameter; } }
      }

      /// <summary>
      /// Row placing a rod under an application category node, with the same four cached values.
      /// </summary>
      private class ApplicationItem : ApplicationHandle
      {
         private readonly ThreadedRodHandle _materialHandle;
         private readonly string _threadedRodType;
         private readonly string _manufacturer;
         private readonly RealCell _length;
         private readonly RealCell _diameter;

         public ApplicationItem(ThreadedRodHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
            : base(materialHandle, appCat)
         {
            _materialHandle = materialHandle;
            _threadedRodType = PredefinedPropertyType.ThreadedRodType.Convert(_materialHandle.ThreadedRodType);
            _manufacturer = manufacturer;
            _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            _diameter = PredefinedPropertyType.Diameter.Convert(_materialHandle.Diameter);
         }

         public override string ThreadedRodType { get { return _threadedRodType; } }
         public override string Manufacturer { get { return _manufacturer; } }
         public override RealCell Length { get { return _length; } }
         public override RealCell Diameter { get { return _diameter; } }
      }

      /// <summary>
      /// All material data comes through the provider passed to the base; this class holds no state
      /// of its own.
      /// </summary>
      public ThreadedRodCategoryHandle(ITypedMaterialCategoryProvider<ThreadedRod> materialCategoryProvider)
         :base(materialCategoryProvider)
      {
      }

      /// <summary>
      /// The category covers exactly one material type.
      /// </summary>
      public override IEnumerable<MaterialType> MaterialTypes
      {
         get
         {
            yield return MaterialType.ThreadedRod;
         }
      }

      /// <summary>
      /// The alias column is never offered for threaded rods.
      /// </summary>
      public override bool ShowAliasColumn
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// One handle per typed provider; the nested items and the lookups below read rod values
      /// through these handles.
      /// </summary>
      public override ThreadedRodHandle CreateHandle(ITypedMaterialProvider<ThreadedRod> materialProvider)
      {
         return new ThreadedRodHandle(materialProvider);
      }

      /// <summary>
      /// The column order is type, manufacturer, length, diameter; propertyTypes is not consulted,
      /// so the set is fixed.
      /// </summary>
      public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
      {
         yield return PredefinedPropertyType.ThreadedRodType;
         yield return PredefinedPropertyType.Manufacturer;
         yield return PredefinedPropertyType.LengthSmall;
         yield return PredefinedPropertyType.Diameter;
      }

      /// <summary>
      /// Manufacturer has no accessor here and is reached through GetTextPropertyValue. The enum
      /// accessor builds the resource key from the enum's name, so a value named X is looked up as
      /// "ThreadedRodType_X", and ResourceManager.GetString returns null when that key is missing.
      /// </summary>
      public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
      {
         yield return new EnumAccessor(PredefinedPropertyType.ThreadedRodType,
            m => Resource.ResourceManager.GetString(string.Format("ThreadedRodType_{0}", ((ThreadedRodHandle)m).ThreadedRodType)));
         yield return new RealAccessor(PredefinedPropertyType.LengthSmall, m => ((ThreadedRodHandle)m).Length);
         yield return new RealAccessor(PredefinedPropertyType.Diameter, m => ((ThreadedRodHandle)m).Diameter);
      }

      /// <summary>
      /// Builds one filter per display column from the distinct values found in the given
      /// materials. An empty sequence still yields four filters, each with no values.
      /// </summary>
      public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
      {
         // The hash sets remove duplicates; the float sets compare exactly, so lengths 1000, 1000
         // and 500 collapse to {500, 1000}.
         HashSet<ThreadedRodType> threadedRodTypes = new HashSet<ThreadedRodType>();
         HashSet<Guid> manufacturerIds = new HashSet<Guid>();
         HashSet<float> lengths = new HashSet<float>();
         HashSet<float> diameters = new HashSet<float>();
         // The typed foreach variable casts each element, so a non-rod handle in materials throws
         // InvalidCastException here.
         foreach (ThreadedRodHandle h in materials)
         {
            threadedRodTypes.Add(h.ThreadedRodType);
            manufacturerIds.Add(h.ManufacturerId);
            lengths.Add(h.Length);
            diameters.Add(h.Diameter);
         }
         // The type values are sorted by their display text, not by enum order. Lengths and
         // diameters are sorted numerically before formatting, so 500 precedes 1000 even though
         // the text "1000" would sort first. Each predicate unboxes the stored filter value and
         // compares it with ==, which matches because the values came from these same handles.
         return new PropertyFilter[] {
            new PropertyFilter(PredefinedPropertyType.ThreadedRodType,
               threadedRodTypes.Select(v => new FilterValue(PredefinedPropertyType.ThreadedRodType.Convert(v), v)).OrderBy(v => v.DisplayValue),
                  (m,v) => ((ThreadedRodHandle)m).ThreadedRodType == (ThreadedRodType)v),
            new PropertyFilter(PredefinedPropertyType.Manufacturer,
               data.GetManufacturerFilterValues(manufacturerIds), (m,v) => ((ThreadedRodHandle)m).ManufacturerId == (Guid)v),
            new PropertyFilter(PredefinedPropertyType.LengthSmall,
               lengths.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.LengthSmall), v)),
               (m,v) => ((ThreadedRodHandle)m).Length == (float)v),
            new PropertyFilter(PredefinedPropertyType.Diameter,
               diameters.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Diameter), v)),
               (m,v) => ((ThreadedRodHandle)m).Diameter == (float)v)};
      }

      /// <summary>
      /// Threaded rods are counted per piece.
      /// </summary>
      public override UnitBaseGroup GetUnitBaseGroup()
      {
         return UnitBaseGroup.Piece;
      }

      /// <summary>
      /// A linear search over MaterialCollection returns the first rod whose key equals matKey. The
      /// result is null if no rod matches or if propertyId is not ThreadedRodType; dataHandle is
      /// not needed for this lookup.
      /// </summary>
      public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
      {
         var t = MaterialCollection.OfType<ThreadedRodHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
         if (t != null)
         {
            if(propertyId == PredefinedPropertyType.ThreadedRodType.PropertyTypeID)
            {
               // The enum is returned boxed as Enum; the caller handles any display conversion.
               return t.ThreadedRodType;
            }
         }
         return null;
      }

      /// <summary>
      /// Uses the same key lookup as GetEnumPropertyValue; only length and diameter are
      /// real-valued, and any other property id gives null.
      /// </summary>
      public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
      {
         var t = MaterialCollection.OfType<ThreadedRodHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
         if (t != null)
         {
            if(propertyId == PredefinedPropertyType.LengthSmall.PropertyTypeID)
            {
               return t.Length;
            }
            if(propertyId == PredefinedPropertyType.Diameter.PropertyTypeID)
            {
               return t.Diameter;
            }
         }
         return null;
      }

      /// <summary>
      /// Manufacturer is the only text property; its name is resolved on demand from the stored id
      /// through dataHandle.
      /// </summary>
      public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
      {
         var t = MaterialCollection.OfType<ThreadedRodHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
         if (t != null)
         {
            if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
            {
               return dataHandle.GetManufacturerName(t.ManufacturerId);
            }
         }
         return null;
      }
      
      /// <summary>
      /// Each Create method casts once per use and resolves the manufacturer name before
      /// construction, so the nested items receive plain strings.
      /// </summary>
      public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
      {
         return new MaterialDisplayItem((ThreadedRodHandle)materialHandle, data.GetManufacturerName(((ThreadedRodHandle)materialHandle).ManufacturerId), useOriginalName);
      }
      
      /// <summary>
      /// The inventory row gets only the rod, the manufacturer name and the inventory flag.
      /// </summary>
      public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
      {
         return new InventoryItem((ThreadedRodHandle)materialHandle, data.GetManufacturerName(((ThreadedRodHandle)materialHandle).ManufacturerId), inInventory);
      }

      /// <summary>
      /// Produces a top-level cost row; aggregate variants are made afterwards through
      /// MakeAggregate on the returned item.
      /// </summary>
      public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
      {
         return new CostItem((ThreadedRodHandle)materialHandle, data.GetManufacturerName(((ThreadedRodHandle)materialHandle).ManufacturerId), costInfo, tooltip);
      }
      
      /// <summary>
      /// Produces a top-level part-code row; as with costs, aggregate rows come from MakeAggregate
      /// on the result.
      /// </summary>
      public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
      {
         return new PartCodeItem((ThreadedRodHandle)materialHandle, data.GetManufacturerName(((ThreadedRodHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
      }
      
      /// <summary>
      /// The aggregate is supplied directly here, so no material-id check happens on this path.
      /// </summary>
      public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
      {
         return new AggregateItem((ThreadedRodHandle)materialHandle, data.GetManufacturerName(((ThreadedRodHandle)materialHandle).ManufacturerId), aggregate, inInventory);
      }

      /// <summary>
      /// The application node is passed straight through to ApplicationHandle.
      /// </summary>
      public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
      {
         return new ApplicationItem((ThreadedRodHandle)materialHandle, data.GetManufacturerName(((ThreadedRodHandle)materialHandle).ManufacturerId), appCat);
      }
   }
}
